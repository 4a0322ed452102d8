using System.IO;
using System.Text;

namespace UI.Core.Helpers.Writers
{
    /// <summary>
    /// Collects text and saves it to a file.
    /// </summary>
    public sealed class TextFileWriter
    {
        private readonly FileInfo _fileInfo;
        private readonly StringBuilder _text = new StringBuilder();

        public TextFileWriter(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        public void Write(string text)
        {
            _text.Append(text);
        }

        public void Save()
        {
            // Replaces the whole file with all text collected so far, as UTF-8 without a BOM.
            File.WriteAllText(_fileInfo.FullName, _text.ToString());
        }
    }
}
