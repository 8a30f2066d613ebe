/*
 * xUnit tests for JalsaVel's string helpers, its province list, its QR code builder and RAR
 * extraction. Each test checks return values rather than exceptions for bad input, such as
 * undecodable text, missing files and too-small QR versions. The QR tests prove a logo was drawn
 * by sampling the colour of the image's centre pixel. Files are written under fresh GUID-named
 * temp folders so that tests never share paths.
 */
using System;
using System.Drawing;
using System.IO;
using JalsaVel;
using Xunit;

namespace JalsaVel.Tests
{
    public class StringTestTests
    {
        [Fact]
        public void DesRoundTripsAndBadInputDecodesEmpty()
        {
            // Mixing Chinese and ASCII checks that the round trip keeps multi-byte text.
            string secret = StringTest.DesEncrypt("考试 exam 42");
            Assert.NotEqual("考试 exam 42", secret);
            Assert.Equal("考试 exam 42", StringTest.DesDecrypt(secret));
            // Both empty input and text that is not Base64 are expected to decode to "" rather
            // than throw.
            Assert.Equal("", StringTest.DesDecrypt(""));
            Assert.Equal("", StringTest.DesDecrypt("not base64!"));
        }

        [Fact]
        public void RemovesDigitsOrEverythingElse()
        {
            // Only the digits of "a2b0-2c6" survive, in order: 2, 0, 2, 6.
            Assert.Equal("2026", StringTest.RemoveNotNumber("a2b0-2c6"));
            Assert.Equal("ab-c", StringTest.RemoveNumber("a2b0-2c6"));
        }

        [Fact]
        public void EncryptPasswordHashesOrPassesThrough()
        {
            // SHA1 and MD5 are expected as uppercase hex digests. Any other format name returns
            // the password unchanged. An empty password or an empty format name gives "".
            Assert.Equal("A9472281385AB8283715259282172009FE2BEDCA", StringTest.EncryptPassword("test", "SHA1"));
            Assert.Equal("09A3F6B815B8D66FF3C329408E910EA0", StringTest.EncryptPassword("test", "MD5"));
            Assert.Equal("test", StringTest.EncryptPassword("test", "plain"));
            Assert.Equal("", StringTest.EncryptPassword("", "MD5"));
            Assert.Equal("", StringTest.EncryptPassword("test", ""));
        }
    }

    public class ProviceTests
    {
        [Fact]
        public void TotalPairsEveryProvinceWithItsCode()
        {
            // 33 entries are expected. Their ids do not follow list order: the first has 10 and
            // the last has 23.
            var all = new Provice().Total;
            Assert.Equal(33, all.Count);
            // ToString is expected to give the same text as Name.
            Assert.Equal("北京", all[0].ToString());
            Assert.Equal(10, all[0].id);
            Assert.Equal("重庆", all[32].Name);
            Assert.Equal(23, all[32].id);
        }
    }

    public class QRCodeHandlerTests
    {
        /// <summary>
        /// Each call makes its own GUID-named folder, so two calls with the same name never
        /// collide.
        /// </summary>
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "jalsavel-qr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void WritesCodeToFileAndPutsLogoInItsCentre()
        {
            string plain = Temp("plain.jpg");
            // The arguments are the content, a mode name, a scale, version 0, correction level
            // "M", an output path, the logo flag and a logo path. The test expects a square image
            // wider than 80 pixels.
            Assert.True(new QRCodeHandler().CreateQRCode("https://example.org/exam?id=1", "Byte", 4, 0, "M", plain, false, null));
            using (var img = Image.FromFile(plain))
                Assert.True(img.Width > 80 && img.Width == img.Height);

            string logo = Temp("logo.png");
            using (var bmp = new Bitmap(20, 20))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
                bmp.Save(logo);
            }
            string withLogo = Temp("logo-code.png");
            // The logo is a solid red 20 by 20 image with level "H", so the result's centre pixel
            // must come out strongly red.
            Assert.True(new QRCodeHandler().CreateQRCode("12345678", "Numeric", 5, 2, "H", withLogo, true, logo));
            using (var img = new Bitmap(withLogo))
            {
                Color centre = img.GetPixel(img.Width / 2, img.Height / 2);
                Assert.True(centre.R > 200 && centre.G < 60 && centre.B < 60);
            }
        }

        [Fact]
        public void FileOverloadFailsOnMissingLogoOrBadPath()
        {
            var handler = new QRCodeHandler();
            // A missing logo file and an output folder that does not exist are both expected to
            // give false, not an exception.
            Assert.False(handler.CreateQRCode("x", "Byte", 4, 0, "L", Temp("a.jpg"), true, "/no/such/logo.png"));
            Assert.False(handler.CreateQRCode("x", "Byte", 4, 0, "L", "/no/such/dir/a.jpg", false, null));
        }

        [Fact]
        public void ImageOverloadDrawsLogoOrReturnsNull()
        {
            var handler = new QRCodeHandler();
            using (var logo = new Bitmap(10, 10))
            {
                using (var g = Graphics.FromImage(logo)) g.Clear(Color.Blue);
                // This overload returns an image instead of writing a file. It is cast to Bitmap
                // so its pixels can be read.
                using (var img = (Bitmap)handler.CreateQRCode("HELLO 123", "AlphaNumeric", 3, 0, "Q", logo))
                {
                    Color centre = img.GetPixel(img.Width / 2, img.Height / 2);
                    Assert.True(centre.B > 200 && centre.R < 60);
                }
            }
            // Version 1 cannot hold this much text, so encoding fails.
            Assert.Null(handler.CreateQRCode(new string('x', 500), "Byte", 3, 1, "H", null));
        }
    }

    public class UnRarTests
    {
        [Fact]
        public void ExtractsEntriesKeepingFolders()
        {
            // The output folder does not exist beforehand, so UnRar must create it.
            string outDir = Path.Combine(Path.GetTempPath(), "jalsavel-rar-" + Guid.NewGuid().ToString("N"));
            // sample.rar is copied beside the test assembly. Its two text files use LF line ends.
            string rar = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.rar");
            Assert.True(FileManage.UnRar(rar, outDir));
            Assert.Equal("top level\n", File.ReadAllText(Path.Combine(outDir, "top.txt")));
            // The entry's folder "sub" must be recreated under the output folder.
            Assert.Equal("inside sub\n", File.ReadAllText(Path.Combine(outDir, "sub", "inner.txt")));
        }

        [Fact]
        public void MissingArchiveGivesFalse()
        {
            // A missing archive is expected to give false rather than throw.
            Assert.False(FileManage.UnRar("/no/such/archive.rar", Path.GetTempPath()));
        }
    }
}
