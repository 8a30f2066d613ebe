// Stand-in for the ThoughtWorks.QRCode package, which no registry serves: only the members that
// JalsaVel's QRCodeHandler uses. The symbol is encoded by the served QRCoder package and drawn here.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;

        /// <summary>Pixels a module.</summary>
        public int QRCodeScale { get; set; } = 4;

        /// <summary>1 to 40; 0 picks the smallest version that fits.</summary>
        public int QRCodeVersion { get; set; } = 7;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Bitmap Encode(string content, Encoding encoding)
        {
            bool forceUtf8 = QRCodeEncodeMode == ENCODE_MODE.BYTE && encoding.WebName == "utf-8";
            QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect;
            int version = QRCodeVersion == 0 ? -1 : QRCodeVersion;
            using (QRCodeData data = QRCodeGenerator.GenerateQrCode(content, level, forceUtf8, false, QRCodeGenerator.EciMode.Default, version))
            {
                int modules = data.ModuleMatrix.Count;
                var image = new Bitmap(modules * QRCodeScale, modules * QRCodeScale);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    for (int y = 0; y < modules; y++)
                        for (int x = 0; x < modules; x++)
                            if (data.ModuleMatrix[y][x])
                                g.FillRectangle(Brushes.Black, x * QRCodeScale, y * QRCodeScale, QRCodeScale, QRCodeScale);
                }
                return image;
            }
        }
    }
}
