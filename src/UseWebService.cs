/*
 * Exposes a remote service as static methods that share one proxy instance, created by the static
 * field initializer when the class is first used. Each method forwards its arguments unchanged and
 * returns the proxy's result as is, with no caching, retries or error handling, so any exception
 * from a call reaches the caller.
 */
using System.Data;

namespace JalsaVel
{
    public class UseWebService
    { 
        /// <summary>
        /// 实例化连接对象
        /// </summary>
        static UseService.DortaDexService _Conn = new UseService.DortaDexService();

        /// <summary>
        /// 试题问题反馈
        /// </summary>
        public static bool ProblemFeedBack(string Content)
        {
            // Every call goes through the same _Conn instance, so concurrent callers share one
            // proxy object.
            return _Conn.ProblemFeedBack(Content);
        }

        /// <summary>
        /// 问题修改发送
        /// </summary>
        public static string GetProblemByID(string Resid, string className)
        {
            return _Conn.GetProblemByID(Resid, className);
        }

        /// <summary>
        /// 加载试卷
        /// </summary>
        public static string GetExamByNumberToZip(string number, string className, string CallType)//CallType表示是否通过WebSerive完成
        {
            // CallType is passed to the service as given; nothing here checks its value.
            return _Conn.GetExamByNumberToZip(number, className, CallType);
        }

        /// <summary>
        /// 加载章节
        /// </summary>
        public static string GetChapterListToZip(string className, string CallType)
        {
            return _Conn.GetChapterListToZip(className, CallType);
        }

        /// <summary>
        /// 得到科目名称
        /// </summary>
        public static string GetClassList()
        {
            return _Conn.GetClassList();
        }

        /// <summary>
        /// 验证序列号
        /// </summary>
        public static bool CheckSnExists(string sn)
        {
            return _Conn.CheckSnExists(sn);
        }

        /// <summary>
        /// 得到科目试卷
        /// </summary>
        public static DataTable GetExamListByCourseName(string className)
        {
            // The table is returned exactly as the proxy hands it back.
            return _Conn.GetExamListByCourseName(className);
        }


        /// <summary>
        /// 得到科目匹配章节
        /// </summary>
        public static DataTable GetMatchTable(string Course)
        {
            return _Conn.GetMatchTable(Course);
        }

        /// <summary>
        /// 得到科目个性化表
        /// </summary>
        public static DataTable GetProblemType(string className)
        {
            return _Conn.GetProblemType(className);
        }

        /// <summary>
        /// 注册用户信息
        /// </summary>
        public static string UserRegister(string infos)
        {
            return _Conn.UserRegister(infos);
        }

        /// <summary>
        /// 得到科目更新表
        /// </summary>
        public static string GetExamTypeTable(string Course)
        {
            // This method and GetCourseUpdateTable both take a course name and return a string,
            // but each calls its own service operation.
            return _Conn.GetExamTypeTable(Course);
        }

        /// <summary>
        /// 得到科目更新表
        /// </summary>
        public static string GetCourseUpdateTable(string Course)
        {
            return _Conn.GetCourseUpdateTable(Course);
        }
        
       
    }
}
