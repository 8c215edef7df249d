/*
 * Reads, writes and deletes UTF-8 text files, either under Application.persistentDataPath or under
 * a folder the caller gives. Write and read failures are logged and reported as false or an empty
 * string instead of being thrown. The recursive directory clearing lets its exceptions escape.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace HOF
{
    public class FileManager
	{
		/// <summary>
		/// 写文本文件。
		/// </summary>
		/// <param name="FileName">文件名称。</param>
		/// <param name="Text">文件字符。</param>
		/// <returns>是否存储成功。</returns>
		public static bool WriteFile(string FileName, string Text)
        {
			try
			{
				// File.Create makes the file or truncates an existing one, so the text always
				// replaces the whole previous content.
				using (FileStream fsWrite = File.Create(Application.persistentDataPath + "//" + FileName))
                {
					// Encoding.UTF8 writes a byte-order mark first; the readers below use the same
					// encoding, which drops it again.
					using (StreamWriter streamWriter = new StreamWriter(fsWrite, Encoding.UTF8))
                    {
						streamWriter.Write(Text);
						streamWriter.Flush();
					}
                }
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				// Any failure, such as a missing folder or a locked file, is only logged, and the
				// caller gets false.
				return false;
			}

			return true;
		}

		public static bool WriteFileByPath(string path, string FileName, string Text)
        {
            try
            {
                using (FileStream fsWrite = File.Create(path + "/" + FileName))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fsWrite, Encoding.UTF8))
                    {
                        streamWriter.Write(Text);
                        streamWriter.Flush();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }

            return true;
        }

		/// <summary>
		/// 读取文本文件。
		/// </summary>
		/// <param name="FileName">文件名称。</param>
		/// <returns>文件的文本内容。</returns>
		public static string ReadFile(string FileName)
        {
			string filePath = Application.persistentDataPath + "//" + FileName;
            // A missing file and a failed read both give an empty string, the same as an empty
            // file, so callers cannot tell these cases apart.
            if (!File.Exists(filePath))
            {
				return string.Empty;
			}

			string content = string.Empty;
			try
			{
				using (FileStream fsRead = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamReader = new StreamReader(fsRead, Encoding.UTF8))
                    {
						content = streamReader.ReadToEnd();
					}
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				return string.Empty;
			}

			return content;
		}

		public static string ReadFileByPath(string path, string FileName)
		{
			string filePath = path + "/" + FileName;
			if (!File.Exists(filePath))
			{
				return string.Empty;
			}

			string content = string.Empty;
			try
			{
				using (FileStream fsRead = File.Open(filePath, FileMode.Open, FileAccess.Read))
				{
					using (StreamReader streamReader = new StreamReader(fsRead, Encoding.UTF8))
					{
						content = streamReader.ReadToEnd();
					}
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				return string.Empty;
			}

			return content;
		}

		/// <summary>
		/// 删除一个文件。
		/// </summary>
		/// <param name="FileName">文件名称。</param>
		public static void DeleteFile(string FileName)
        {
			string filePath = Application.persistentDataPath + "/" + FileName;
            // Deleting a file that does not exist does nothing; other failures are only logged.
            if (!File.Exists(filePath))
            {
				return;
			}
			try
			{
				File.Delete(filePath);
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		public static void DeleteDirectory(string directoryPath)
		{
			// Only the contents are removed: DeleteAllFile empties the folder, but the folder at
			// directoryPath itself stays.
			if (Directory.Exists(directoryPath))
				DeleteAllFile(new DirectoryInfo(directoryPath));
		}

		private static void DeleteAllFile(DirectoryInfo dir)
		{
			DirectoryInfo[] dis = dir.GetDirectories();

			FileInfo[] files = dir.GetFiles();

			foreach (var item in files)
			{
				item.Delete();
			}

			foreach (var item in dis)
			{
				// Each subfolder is emptied before its own Delete, because DirectoryInfo.Delete
				// without the recursive flag fails on a non-empty folder.
				DeleteAllFile(item);
				item.Delete();
			}


		}
	}
}
