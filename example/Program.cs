/*
 * Lists the exam service's courses, prints the first course's exams, and asks the service for a
 * zip of that course's first exam. It then downloads the zip into a temporary folder, unpacks it
 * and prints every file. Each answer feeds the next call: the course name gives an exam number,
 * the number gives a zip URL, and the URL gives the local file path.
 */
using System;
using System.Data;
using System.IO;
using JalsaVel;

namespace Example
{
    /// <summary>
    /// Lists the courses of the exam service, one course's exams, then fetches one exam's zip and
    /// unpacks it.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // The service answers one comma-separated string. An empty answer splits into a single
            // empty name, so courses[0] always exists.
            string[] courses = UseWebService.GetClassList().Split(',');
            Console.WriteLine("Courses: " + string.Join(", ", courses));

            DataTable exams = UseWebService.GetExamListByCourseName(courses[0]);
            Console.WriteLine("Exams of " + courses[0] + ":");
            foreach (DataRow exam in exams.Rows)
                Console.WriteLine("  " + exam["Number"] + "  " + exam["Title"]);

            // Rows[0] needs the first course to have at least one exam; with none, this line
            // throws.
            string number = exams.Rows[0]["Number"].ToString();
            string url = UseWebService.GetExamByNumberToZip(number, courses[0], "1");
            Console.WriteLine("Zip of exam " + number + ": " + url);

            string folder = Path.Combine(Path.GetTempPath(), "jalsavel-example");
            bool downloaded = new HttpGetFile().StartDownloadZIP(new object[] { url, folder });
            // UpZip below reads this path, so the download is expected to keep the URL's last
            // segment as its file name inside folder.
            string zip = Path.Combine(folder, Path.GetFileName(url));
            Console.WriteLine("Downloaded: " + downloaded + ", " + zip);

            FileManage.UpZip(zip, Path.Combine(folder, "exam"));
            foreach (string file in Directory.GetFiles(Path.Combine(folder, "exam"), "*", SearchOption.AllDirectories))
                Console.WriteLine("Unpacked: " + file);
        }
    }
}
