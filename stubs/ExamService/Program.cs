// Stand-in for the exam service (WebService.asmx) that JalsaVel's UseWebService reaches through its
// SOAP proxy, since no server of that service can be had: a small HttpListener program on 127.0.0.1
// that answers the proxy's SOAP 1.1 calls from exam-data.xml beside it, serves the zips it builds
// under /files/, a short page at /, and keeps a file posted as SocketHttpPost.MyUploader frames it.
// Start: mono ExamService.exe PORT [WORK-FOLDER]  (zips, uploads, feedback and users go there)
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ExamService
{
    class Program
    {
        const string Tempuri = "http://tempuri.org/";
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly DataSet data = new DataSet();
        static string work, prefix;

        static void Main(string[] args)
        {
            prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
            work = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "exam-service-" + args[0]);
            Directory.CreateDirectory(Path.Combine(work, "files"));
            Directory.CreateDirectory(Path.Combine(work, "uploads"));
            data.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "exam-data.xml"));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("exam-service stand-in at " + prefix + ", work folder " + work);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path == "/")
            {
                Send(context, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body>exam service</body></html>"));
                return;
            }
            if (request.HttpMethod == "GET")
            {
                string file = Path.Combine(work, "files", Path.GetFileName(path));
                if (path.StartsWith("/files/") && File.Exists(file))
                    Send(context, "application/zip", File.ReadAllBytes(file));
                else
                    context.Response.StatusCode = 404;
                return;
            }
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            if ((request.ContentType ?? "").StartsWith("multipart/form-data"))
                Send(context, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Upload(request.ContentType, body.ToArray())));
            else
                Send(context, "text/xml; charset=utf-8", Soap(body.ToArray()));
        }

        static void Send(HttpListenerContext context, string type, byte[] bytes)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// MyUploader frames a file as "--B", a blank line, "--" and the file name, three line ends,
        /// the bytes of the file, then the closing delimiter "\r\n--B--", B being the boundary of its
        /// Content-Type. A body without that delimiter is refused.
        /// </summary>
        static string Upload(string contentType, byte[] body)
        {
            string boundary = contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length);
            string text = Encoding.UTF8.GetString(body);
            int headEnd = text.IndexOf("\r\n\r\n\r\n", ("--" + boundary).Length);
            string name = Path.GetFileName(text.Substring(0, headEnd).Split('\n').Last().Trim().TrimStart('-'));
            int start = Encoding.UTF8.GetByteCount(text.Substring(0, headEnd + 6));
            // Latin-1 gives one character a byte, so the delimiter's index is its byte offset.
            int length = Encoding.GetEncoding("ISO-8859-1").GetString(body).LastIndexOf("\r\n--" + boundary + "--") - start;
            if (length < 0)
                throw new InvalidDataException("no closing delimiter");
            using (var file = File.Create(Path.Combine(work, "uploads", name)))
                file.Write(body, start, length);
            return name + " " + length;
        }

        static byte[] Soap(byte[] body)
        {
            var request = new XmlDocument();
            request.Load(new MemoryStream(body));
            var call = (XmlElement)request.GetElementsByTagName("Body", SoapNamespace)[0].SelectSingleNode("*");
            Func<string, string> arg = name => call[name, Tempuri] == null ? "" : call[name, Tempuri].InnerText;
            object result = Answer(call.LocalName, arg);

            var buffer = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNamespace);
                w.WriteStartElement("soap", "Body", SoapNamespace);
                w.WriteStartElement(call.LocalName + "Response", Tempuri);
                w.WriteStartElement(call.LocalName + "Result", Tempuri);
                if (result is IXmlSerializable table)
                    table.WriteXml(w);
                else
                    w.WriteValue(result);
                w.WriteEndDocument();
            }
            return buffer.ToArray();
        }

        static object Answer(string method, Func<string, string> arg)
        {
            switch (method)
            {
                case "GetClassList":
                    return string.Join(",", data.Tables["Course"].Rows.Cast<DataRow>().Select(r => r["Name"]));
                case "GetExamListByCourseName":
                    return Table("Exam", arg("className"));
                case "GetMatchTable":
                    return Table("Chapter", arg("Course"));
                case "GetProblemType":
                    return Table("ProblemType", arg("className"));
                case "GetProblemByID":
                    return Rows("Problem", arg("className")).Where(r => (string)r["ID"] == arg("Resid"))
                        .Select(r => (string)r["Text"]).FirstOrDefault() ?? "";
                case "GetExamTypeTable":
                    return Text(arg("Course"), "Type");
                case "GetCourseUpdateTable":
                    return Text(arg("Course"), "Updated");
                case "GetExamByNumberToZip":
                    DataRow exam = Rows("Exam", arg("className")).FirstOrDefault(r => (string)r["Number"] == arg("number"));
                    if (exam == null)
                        return "";
                    var paper = new Dictionary<string, string> { { exam["Number"] + "/paper.txt", exam["Title"] + "\r\n" + exam["Content"] } };
                    foreach (DataRow problem in Rows("Problem", arg("className")).Where(r => ((string)exam["Content"]).Contains((string)r["ID"])))
                        paper[exam["Number"] + "/" + problem["ID"] + ".txt"] = problem["Type"] + "\r\n" + problem["Text"];
                    return Zip("exam-" + exam["Number"] + ".zip", paper);
                case "GetChapterListToZip":
                    List<DataRow> chapters = Rows("Chapter", arg("className")).ToList();
                    if (chapters.Count == 0)
                        return "";
                    int course = data.Tables["Course"].Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["Name"] == arg("className"));
                    return Zip("chapters-" + (course + 1) + ".zip",
                        chapters.ToDictionary(r => "chapters/" + r["ChapterID"] + ".txt", r => r["Name"] + "\r\n" + r["Content"]));
                case "ProblemFeedBack":
                    File.AppendAllText(Path.Combine(work, "feedback.txt"), arg("Content") + "\n");
                    return true;
                case "UserRegister":
                    string users = Path.Combine(work, "users.txt");
                    File.AppendAllText(users, arg("infos").Replace("\n", " ") + "\n");
                    return File.ReadAllLines(users).Length.ToString();
                case "CheckSnExists":
                    // A serial-number check: the stand-in never confirms a serial number.
                    return false;
                default:
                    throw new ArgumentException("no such call: " + method);
            }
        }

        static IEnumerable<DataRow> Rows(string table, string course)
        {
            return data.Tables[table].Rows.Cast<DataRow>().Where(r => (string)r["CourseName"] == course);
        }

        static DataTable Table(string table, string course)
        {
            DataTable result = data.Tables[table].Clone();
            foreach (DataRow row in Rows(table, course))
                result.ImportRow(row);
            return result;
        }

        /// <summary>The course's exams, a line each: the number and the column asked for.</summary>
        static string Text(string course, string column)
        {
            return string.Join("\n", Rows("Exam", course).Select(r => r["Number"] + "," + r[column]));
        }

        static string Zip(string name, IDictionary<string, string> entries)
        {
            using (var archive = new ZipArchive(File.Create(Path.Combine(work, "files", name)), ZipArchiveMode.Create))
                foreach (var entry in entries)
                    using (var writer = new StreamWriter(archive.CreateEntry(entry.Key).Open(), new UTF8Encoding(false)))
                        writer.Write(entry.Value);
            return prefix + "files/" + name;
        }
    }
}
