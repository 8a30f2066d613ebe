/*
 * Encodes a string as a QR code image with the ThoughtWorks QRCode encoder, then either writes it
 * to a file or returns it to the caller. Both CreateQRCode overloads set up the encoder the same
 * way. Text options map onto encoder settings, scale and version pass straight through, and the
 * content is encoded as UTF-8. An optional logo is drawn centred over the code. Exceptions are
 * caught and reported as false or null instead of being thrown.
 */
using System;
using System.Drawing;
using System.Text;

namespace JalsaVel
{

    public class QRCodeHandler
    {
        /// <summary>
        /// 生成二维码方法
        /// </summary>
        /// <param name="QRString">二维码内容字符串</param>
        /// <param name="QRCodeEncodeMode">二维码编码方式，Byte, AlphaNumeric, Numeric 三种</param>
        /// <param name="filePath">需生成图片的存储绝对路径来</param>
        /// <param name="hasLogo">是否有Logo，true 代表有Logo 代码，false代表没有Logo代码</param>
        /// <param name="logoFilePath">Logo图片存放的绝对路径</param>
        /// <returns>生成成功（true），生成失败（false）</returns>
        public bool CreateQRCode(string QRString, string QRCodeEncodeMode, short QRCodeScale, int QRCodeVersion, string QRCodeErrorCorrect, string filePath, bool hasLogo, string logoFilePath)
        {
            // Cleared only in the catch, so an exception from encoding, writing the file or
            // loading the logo makes the result false.
            bool isSuccess = true;
            ThoughtWorks.QRCode.Codec.QRCodeEncoder qrCode = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();

            // Matching is exact and case-sensitive, so "byte", a null string or any other value
            // falls to the default byte mode.
            switch (QRCodeEncodeMode)
            {
                case "Byte": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE; break;
                case "AlphaNumeric": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC; break;
                case "Numeric": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.NUMERIC; break;
                default:
                    qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE; break;
            }
            qrCode.QRCodeScale = QRCodeScale;            // 大小 
            qrCode.QRCodeVersion = QRCodeVersion; // 版本 
            // An unmatched level such as "h" or an empty string gets H, the strongest correction.
            switch (QRCodeErrorCorrect)
            {
                case "L": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L; break;
                case "M": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M; break;
                case "Q": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.Q; break;
                case "H": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H; break;
                default: qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H; break;
            }
            // Declared outside the try so the finally block can dispose whichever images were
            // created before a failure.
            Image image = null;
            Image copyImage = null;
            try
            {
                image = qrCode.Encode(QRString, Encoding.UTF8);
                // FileMode.Create replaces any existing file, so the plain code is always written
                // first as JPEG, even when a logo follows.
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    image.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
                }

                if (hasLogo)
                {
                    // Image.FromFile keeps the logo file locked until copyImage is disposed in the
                    // finally block.
                    copyImage = Image.FromFile(logoFilePath);
                    //创建副本的Graphics对象
                    Graphics g = Graphics.FromImage(image);

                    // Integer halves centre the logo: a 330-pixel code with a 60-pixel logo gives
                    // x = 165 - 30 = 135. A logo larger than the code gives a negative offset, and
                    // its edges are clipped.
                    int x = image.Width / 2 - copyImage.Width / 2;
                    int y = image.Height / 2 - copyImage.Height / 2;
                    // Draws the whole logo at its own pixel size, with no scaling, over the centre
                    // modules of the code.
                    g.DrawImage(copyImage, new Rectangle(x, y, copyImage.Width, copyImage.Height), 0, 0, copyImage.Width, copyImage.Height, GraphicsUnit.Pixel);
                    g.Dispose();

                    // Overwrites the JPEG saved above with the version carrying the logo. Unlike
                    // that save, no format is passed here.
                    image.Save(filePath);
                }
            }
            catch (Exception)
            {
                // If the logo step fails after the first save, the file keeps the plain code, yet
                // the result is still false.
                isSuccess = false;
            }
            finally
            {
                // The images are released here, on success and on a failure alike.
                if (copyImage != null)
                    copyImage.Dispose();
                if (image != null)
                    image.Dispose();
            }
            return isSuccess;
        }

        /// <summary>
        /// 生成二维码方法
        /// </summary>
        /// <param name="QRString">二维码内容字符串</param>
        /// <param name="QRCodeEncodeMode">二维码编码方式，Byte, AlphaNumeric, Numeric 三种</param>
        /// <param name="copyImage">Logo图片</param>
        /// <returns>生成的二维码图片，生成失败返回null</returns>
        public Image CreateQRCode(string QRString, string QRCodeEncodeMode, short QRCodeScale, int QRCodeVersion, string QRCodeErrorCorrect, Image copyImage)
        {
            // Unlike the file overload, the logo is an Image owned by the caller; it is drawn on
            // here and never disposed.
            ThoughtWorks.QRCode.Codec.QRCodeEncoder qrCode = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();

            switch (QRCodeEncodeMode)
            {
                case "Byte": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE; break;
                case "AlphaNumeric": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC; break;
                case "Numeric": qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.NUMERIC; break;
                default:
                    qrCode.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE; break;
            }
            qrCode.QRCodeScale = QRCodeScale;    // 大小 
            qrCode.QRCodeVersion = QRCodeVersion; // 版本 
            switch (QRCodeErrorCorrect)
            {
                case "L": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L; break;
                case "M": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M; break;
                case "Q": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.Q; break;
                case "H": qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H; break;
                default: qrCode.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H; break;
            }
            try
            {
                Image image = qrCode.Encode(QRString, Encoding.UTF8);

                // A null logo returns the plain code unchanged.
                if (copyImage != null)
                {
                    //创建副本的Graphics对象
                    Graphics g = Graphics.FromImage(image);

                    // Same centring as in the file overload, with the same clipping when the logo
                    // is larger than the code.
                    int x = image.Width / 2 - copyImage.Width / 2;
                    int y = image.Height / 2 - copyImage.Height / 2;
                    g.DrawImage(copyImage, new Rectangle(x, y, copyImage.Width, copyImage.Height), 0, 0, copyImage.Width, copyImage.Height, GraphicsUnit.Pixel);
                    g.Dispose();
                }
                // The caller owns the returned image and must dispose it.
                return image;
            }
            catch (Exception)
            {

            }
            // Reached only after an exception was caught; the cause is discarded.
            return null;
        }

    }
}
