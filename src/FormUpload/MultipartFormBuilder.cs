/*
 * Assembles a multipart/form-data request body as one byte array. Callers fill TextEncoding,
 * TextFields (name, value pairs) and FileFields (name, path pairs) before calling BuildBody, since
 * a null list or encoding makes it throw. BuildBody writes every text part first, then one part
 * per file whose bytes come from ReadFileBytes, then the closing boundary, all into one
 * MemoryStream that is copied out at the end. The static helpers each wrap a single cast or
 * framework call on object arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace FormUpload
{
    /// <summary>
    /// 上传数据实体
    /// </summary>
    public class MultipartFormBuilder
    {

        /// <summary>
        /// 默认编码
        /// </summary>
        public Encoding TextEncoding;

        /// <summary>
        /// Boundary, the one HttpSession.PostMultipart names in its Content-Type
        /// </summary>
        private string Boundary = "---------------------------7d82af228002fc";

        /// <summary>
        /// List Key-Value
        /// </summary>
        public List<string[]> TextFields;

        /// <summary>
        /// List Key-File
        /// </summary>
        public List<string[]> FileFields;

        /// <summary>
        /// 获取文件二进制
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte[] ReadFileBytes(string path)
        {
            byte[] buffer = null;
            // AlwaysTrue returns true, so this branch is the path that runs.
            if (AlwaysTrue())
            {
                // An empty path gives an empty payload without touching the disk. A null path does
                // not equal the empty string here, so it is passed on to FileInfo.
                if (StringEquals(path, ""))
                {
                    return new byte[0];
                }
                FileInfo file = new FileInfo(path);
                FileStream fileStream = file.OpenRead();
                try
                {
                    // The whole file is read into one buffer sized to its length, using a single
                    // Read call.
                    buffer = new byte[GetFileLength(file)];
                    ReadStream(fileStream, buffer, 0, ToInt32(file.Length));
                }
                finally
                {
                    // The stream is closed whether or not the read succeeds, so the file is not left locked.
                    CloseStream(fileStream);
                }
                return buffer;
            }
            return new byte[0];
        }

        /// <summary>
        /// 得到上传文件的二进制流
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] BuildBody()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Text parts are built as one string and encoded with TextEncoding in one go. For the
            // pair {"user","bob"} the loop appends --boundary CRLF, then Content-Disposition:
            // form-data; name="user" CRLF CRLF, then bob CRLF.
            string text = "";
            for (int fieldIndex = 0; fieldIndex < TextFields.Count; fieldIndex++)
            {
                text += "--" + this.Boundary + "\r\n";
                text += "Content-Disposition: form-data; name=\"" + TextFields[fieldIndex][0] + "\"\r\n\r\n";
                text += TextFields[fieldIndex][1] + "\r\n";
            }
            writer.Write(this.TextEncoding.GetBytes(text));
            int fileIndex = 0;
            byte[] result = null;
            for (; fileIndex < FileFields.Count; fileIndex++)
            {
                // File part headers are encoded with code page 1252 rather than TextEncoding, so
                // characters outside that code page in field names or paths are not kept. The
                // filename sent is the full path in FileFields[i][1], which is the same value read
                // from disk below.
                writer.Write(System.Text.Encoding.GetEncoding(1252).GetBytes("--" + this.Boundary + "\r\n"));
                writer.Write(System.Text.Encoding.GetEncoding(1252).GetBytes("Content-Disposition: form-data; name=\"" + FileFields[fileIndex][0] + "\"; filename=\"" + FileFields[fileIndex][1] + "\"\r\n"));
                // Every file part is labelled image/pjpeg, whatever the file holds.
                writer.Write(System.Text.Encoding.GetEncoding(1252).GetBytes("Content-Type:  image/pjpeg\r\n\r\n"));

                // The raw file bytes follow the blank line, and the CRLF written after them ends
                // the part before the next boundary.
                writer.Write(ReadFileBytes(FileFields[fileIndex][1]));
                writer.Write(System.Text.Encoding.GetEncoding(1252).GetBytes("\r\n"));
            }
            // The closing delimiter is the boundary followed by two hyphens, and it ends the body.
            writer.Write(System.Text.Encoding.GetEncoding(1252).GetBytes("--" + this.Boundary + "--\r\n"));
            result = new byte[stream.Length];
            // The rewind is needed because writing left the position at the end of the stream, and
            // a Read from there would copy nothing into result.
            stream.Position = 0;

            ReadStream(stream, result, 0, ToInt32(stream.Length));

            return result;
        }

        /// <summary>
        /// Casting to string makes == compare contents rather than references. A non-string
        /// argument throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right)
        {
            return ((string)(left)) == ((string)(right));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetFileLength(object file)
        {
            return ((System.IO.FileInfo)(file)).Length;
        }

        /// <summary>
        /// Convert.ToInt32 throws OverflowException for values outside the int range instead of
        /// truncating them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ToInt32(long value)
        {
            return System.Convert.ToInt32(value);
        }

        /// <summary>
        /// Returns the number of bytes this one Read call actually delivered.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadStream(object stream, object buffer, int offset, int count)
        {
            return ((System.IO.Stream)(stream)).Read(((byte[])(buffer)), offset, count);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((System.IO.Stream)(stream)).Close();
        }

        /// <summary>
        /// Returns a constant that ReadFileBytes uses as the condition of its working branch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Any null argument concatenates as an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatFour(object first, object second, object third, object fourth)
        {
            return ((string)(first)) + ((string)(second)) + ((string)(third)) + ((string)(fourth));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object first, object second, object third)
        {
            return ((string)(first)) + ((string)(second)) + ((string)(third));
        }

        /// <summary>
        /// Throws InvalidCastException unless the argument is a List of string arrays.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetListCount(object list)
        {
            return ((System.Collections.Generic.List<string[]>)(list)).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object EncodeString(object encoding, object value)
        {
            return ((System.Text.Encoding)(encoding)).GetBytes(((string)(value)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object writer, object bytes)
        {
            ((System.IO.BinaryWriter)(writer)).Write(((byte[])(bytes)));
        }

        /// <summary>
        /// GetEncoding throws for a code page the runtime does not support.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncodingByCodePage(int codePage)
        {
            return System.Text.Encoding.GetEncoding(codePage);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object parts)
        {
            return string.Concat(((string[])(parts)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream)
        {
            return ((System.IO.Stream)(stream)).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStreamPosition(object stream, long position)
        {
            ((System.IO.Stream)(stream)).Position = position;
        }

        /// <summary>
        /// Encoding.Default is the system ANSI code page on .NET Framework, and UTF-8 on .NET Core
        /// and later.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultEncoding()
        {
            return System.Text.Encoding.Default;
        }
    }
}
