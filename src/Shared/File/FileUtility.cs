/*
 * Static path helpers for a Unity project. They join a project-relative path onto the current
 * directory, cut an absolute path down to its Assets-relative part, add a trailing separator, test
 * for a leading relative marker, and build a relative path between two locations.
 */
using System.IO;
using System.Text;

namespace Shared.File
{
    public class FileUtility
    {
        public static void CreateDiretoryByUnityPath(string path)
        {
            // Resolved against the process's current directory.
            string absoutePath = ChangeUnityPathToAbsolutePath(path);
            
            if (!Directory.Exists(absoutePath))
            {
                Directory.CreateDirectory(absoutePath);
            }
        }

        public static string ChangeAbsolutePathToUnityPath(string fullPath)
		{
			string key = "Assets/";
			
			// Cuts at the last "Assets/": "/p/Assets/A/Assets/x.png" gives "Assets/x.png". When
			// the key is absent, LastIndexOf returns -1 and Substring throws.
			string relativePath = fullPath.Substring(fullPath.LastIndexOf(key));

			return relativePath;
		}

		public static string EnsurePath(string path)
		{
			if (null != path && 0 != path.Length) 
			{
				if ('/' != path[path.Length - 1] && '\\' != path[path.Length - 1])
				{
					// Null and empty paths are returned unchanged.
					path = path + '/';
				}
			}
			return path;
		}

        public static bool IsRelativePath(string path)
        {
            // Only paths longer than three characters count, and only their first three characters
            // are checked: "../a" and "./ab" are true, "./a" is false.
            if (null == path || 3 >= path.Length)
                return false;
            
            string ck = path.Substring(0, 3);
            
            return ck.Contains("./");
        }
        
        public static string ChangeUnityPathToAbsolutePath(string relativePath)
        {
            string currentDir = Directory.GetCurrentDirectory();

            return currentDir + Path.DirectorySeparatorChar + relativePath;
        }

        public static string GetRelativePath(string destPath, string startPath)
        {
            // 로컬 경로를 경로별로 분할한다
            string[] startDirs = Path.GetFullPath(startPath).Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            // 대상 경로를 분할한다
            string[] destDirs = destPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            // 같은 부분을 비교한다
            int index = 0;
            // Only startPath is made absolute; destPath is split as given, so it must be in the
            // same absolute form to share segments. Segments are compared ignoring case.
            while (index < startDirs.Length && index < destDirs.Length
                && startDirs[index].Equals(destDirs[index], System.StringComparison.InvariantCultureIgnoreCase))
            {
                index++;
            }
            if (index == 0)
            {
                // 같은 드라이브에서만 상대경로를 계산할 수 있다
                return destPath;
            }

            StringBuilder myRelativePath = new StringBuilder();

            // 로컬 경로에서 나가려면 필요한 ..를 자신의 상대경로에 추가한다
            for (int i = index; i < startDirs.Length; i++)
            {

                myRelativePath.Append(".." + Path.DirectorySeparatorChar);

            }

            // 자신을 가리키기 위해 경로의 나머지 부분을 상대경로에 추가한다
            for (int i = index; i < destDirs.Length; i++)
            {
                myRelativePath.Append(destDirs[i] + Path.DirectorySeparatorChar);
            }
            // Every segment, including a final file name, is followed by a separator: start
            // "/a/b/c" and dest "/a/d/e.txt" give "../../d/e.txt/".
            return myRelativePath.ToString();
        }
    }
}
