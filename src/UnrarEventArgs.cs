/*
 * Event argument types for a RAR extraction. NewFileEventArgs wraps a RARFileInfo, and
 * ExtractionProgressEventArgs carries file name, size, bytes extracted, percent done and a
 * ContinueOperation flag that its constructor sets to true. The remaining classes have no members.
 */
namespace JalsaVel
{
    public class NewFileEventArgs
    {

        public RARFileInfo fileInfo;

        public NewFileEventArgs(RARFileInfo fileInfo)
        {

            this.fileInfo = fileInfo;

        }

    }

    public class ExtractionProgressEventArgs
    {

        public string FileName;

        public long FileSize;

        public long BytesExtracted;

        public double PercentComplete;

        public bool ContinueOperation;

        public ExtractionProgressEventArgs()
        {

            ContinueOperation = true;

        }

    }

    public class RARFileInfo
    {
    }

    public class DataAvailableEventArgs
    {
    }

    public class MissingVolumeEventArgs
    {
    }

    public class NewVolumeEventArgs
    {
    }

    public class PasswordRequiredEventArgs
    {
    }

}
