using System;
using System.Data;
using System.IO;
using System.Linq;
using JalsaVel;
using Xunit;

namespace JalsaVel.Tests
{
    /// <summary>
    /// Every class in this collection shares one fixture instance, and so one service process.
    /// xUnit does not run tests of the same collection in parallel.
    /// </summary>
    [Collection("exam service")]
    public class UseWebServiceTests
    {
        /// <summary>
        /// The two course names in the seeded data. GetClassList must list Computing first.
        /// </summary>
        const string Computing = "计算机基础", Maths = "高等数学";
        readonly ExamServiceFixture service;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test downloads into its own folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "jalsavel-exam-" + Guid.NewGuid().ToString("N"));

        public UseWebServiceTests(ExamServiceFixture service)
        {
            this.service = service;
        }

        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        /// <summary>Downloads a zip the service answered and unpacks it as the exam program does.</summary>
        string Fetch(string url)
        {
            // The zip lands in folder under the URL's last segment, which is the name UpZip is
            // given next.
            Assert.True(new HttpGetFile().StartDownloadZIP(new object[] { url, folder }));
            FileManage.UpZip(Path.Combine(folder, Path.GetFileName(url)), Path.Combine(folder, "unpacked"));
            return Path.Combine(folder, "unpacked");
        }

        [Fact]
        public void GetClassListNamesTheCourses()
        {
            // Names are joined by a bare comma in data order, with no spaces.
            Assert.Equal(Computing + "," + Maths, UseWebService.GetClassList());
        }

        [Fact]
        public void GetExamListByCourseNameGivesThatCoursesExams()
        {
            Assert.Equal(new[] { "2001", "2002" }, Column(UseWebService.GetExamListByCourseName(Maths), "Number"));
            // An unknown course gives an empty table, not null or an error.
            Assert.Empty(UseWebService.GetExamListByCourseName("无此科目").Rows);
        }

        [Fact]
        public void GetMatchTableGivesThatCoursesChapters()
        {
            Assert.Equal(new[] { "计算机概述", "操作系统" }, Column(UseWebService.GetMatchTable(Computing), "Name"));
        }

        [Fact]
        public void GetProblemTypeGivesThatCoursesTypes()
        {
            Assert.Equal(new[] { "计算题", "证明题" }, Column(UseWebService.GetProblemType(Maths), "Name"));
        }

        [Fact]
        public void GetProblemByIdGivesItsText()
        {
            Assert.Equal("求 y = x^3 的导数。", UseWebService.GetProblemByID("P202", Maths));
            // P202 belongs to Maths only, so the same id looked up under Computing gives "".
            Assert.Equal("", UseWebService.GetProblemByID("P202", Computing));
        }

        [Fact]
        public void GetExamTypeTableGivesExamTypes()
        {
            // Each line is "number,type". Lines are joined by LF with no trailing line end.
            Assert.Equal("1001,模拟考试\n1002,练习", UseWebService.GetExamTypeTable(Computing));
        }

        [Fact]
        public void GetCourseUpdateTableGivesUpdateDates()
        {
            Assert.Equal("2001,2026-10-15\n2002,2026-12-01", UseWebService.GetCourseUpdateTable(Maths));
        }

        [Fact]
        public void GetExamByNumberToZipServesTheExamsZip()
        {
            string url = UseWebService.GetExamByNumberToZip("2002", Maths, "1");
            string unpacked = Fetch(url);
            // The paper is filed under the exam number's folder: the title, CRLF, then the
            // content, whose own line break is LF.
            Assert.Equal("高等数学 期末卷\r\n一、计算题：P202\n二、证明题：P203", File.ReadAllText(Path.Combine(unpacked, "2002", "paper.txt")));
            // Each problem file holds its type, CRLF, then its text.
            Assert.Equal("证明题\r\n证明 e 是无理数。", File.ReadAllText(Path.Combine(unpacked, "2002", "P203.txt")));
            // Exam 2002 belongs to Maths, so asking for it under Computing answers "" instead of a
            // URL.
            Assert.Equal("", UseWebService.GetExamByNumberToZip("2002", Computing, "1"));
        }

        [Fact]
        public void GetChapterListToZipServesTheChapters()
        {
            string unpacked = Fetch(UseWebService.GetChapterListToZip(Computing, "1"));
            // Each chapter file is named by its chapter id and holds the name, CRLF, then the
            // content.
            Assert.Equal("操作系统\r\n文件、目录与进程。", File.ReadAllText(Path.Combine(unpacked, "chapters", "2.txt")));
        }

        [Fact]
        public void ProblemFeedBackIsKept()
        {
            // The GUID makes the text unique. Contains therefore proves this call wrote it, even
            // though the feedback file is shared with other tests.
            string text = "P101 答案有误 " + Guid.NewGuid();
            Assert.True(UseWebService.ProblemFeedBack(text));
            Assert.Contains(text, File.ReadAllText(Path.Combine(service.Work, "feedback.txt")));
        }

        [Fact]
        public void UserRegisterAnswersTheRecordsNumber()
        {
            int first = int.Parse(UseWebService.UserRegister("张三|13800000000"));
            Assert.Equal(first + 1, int.Parse(UseWebService.UserRegister("李四|13900000000")));
            Assert.Equal("李四|13900000000", File.ReadAllLines(Path.Combine(service.Work, "users.txt"))[first]);
        }

        [Fact]
        public void CheckSnExistsRefuses()
        {
            // Any serial number is expected to be refused.
            Assert.False(UseWebService.CheckSnExists("ABCD-1234"));
        }
    }
}
