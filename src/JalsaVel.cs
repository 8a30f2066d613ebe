using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Web.Services;

namespace JalsaVel
{
	public delegate void DataAvailableHandler(object sender, DataAvailableEventArgs e);

	public delegate void ExtractionProgressHandler(object sender, ExtractionProgressEventArgs e);

	public delegate void MissingVolumeHandler(object sender, MissingVolumeEventArgs e);

	public delegate void NewFileHandler(object sender, NewFileEventArgs e);

	public delegate void NewVolumeHandler(object sender, NewVolumeEventArgs e);

	public delegate void PasswordRequiredHandler(object sender, PasswordRequiredEventArgs e);

	namespace UseService
	{
		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void CheckSnExistsCompletedEventHandler(object sender, CheckSnExistsCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void DataSynchronizationCompletedEventHandler(object sender, DataSynchronizationCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetChapterListToZipCompletedEventHandler(object sender, GetChapterListToZipCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetClassListCompletedEventHandler(object sender, GetClassListCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetCourseUpdateTableCompletedEventHandler(object sender, GetCourseUpdateTableCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetExamByNumberToZipCompletedEventHandler(object sender, GetExamByNumberToZipCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetExamListByCourseNameCompletedEventHandler(object sender, GetExamListByCourseNameCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetExamTypeTableCompletedEventHandler(object sender, GetExamTypeTableCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetMatchTableCompletedEventHandler(object sender, GetMatchTableCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetProblemByIDCompletedEventHandler(object sender, GetProblemByIDCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void GetProblemTypeCompletedEventHandler(object sender, GetProblemTypeCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void ProblemFeedBackCompletedEventHandler(object sender, ProblemFeedBackCompletedEventArgs e);

		[GeneratedCode("System.Web.Services", "2.0.50727.5483")]
		public delegate void UserRegisterCompletedEventHandler(object sender, UserRegisterCompletedEventArgs e);
	}
}
