/*
 * Static helpers shared by game code: numeric conversion and random ranges, lookups in the Unity
 * hierarchy, MD5 hex digests, and reading and writing byte-inverted text files. The inverted-file
 * readers feed UnpackTextContent. Its lines are either split on '|' into maps from a name to a
 * BundlePackagerInfo, or parsed for a version number. Bundle loading reads the raw bytes, runs
 * them through Sign, and hands the result to AssetBundle.LoadFromMemory.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace GameCommon
{
    public class Util
    {
        static public int Int(System.Object o)
        {
            return System.Convert.ToInt32(o);
        }

        static public float Float(System.Object o)
        {
            // Rounds to two decimals, e.g. 3.14159 becomes 3.14. Convert.ToSingle accepts numeric
            // values and numeric strings.
            return (float)System.Math.Round(System.Convert.ToSingle(o), 2);
        }

        static public long Long(System.Object o)
        {
            return System.Convert.ToInt64(o);
        }

        static public int Random(int min, int max)
        {
            // The integer Range excludes max, so Random(0, 3) yields 0, 1 or 2.
            return UnityEngine.Random.Range(min, max);
        }

        static public float Random(float min, float max)
        {
            // The float Range includes both ends.
            return UnityEngine.Random.Range(min, max);
        }

        static public string Uid(string uid)
        {
            // Keeps the text after the last underscore, e.g. "a_12_345" gives "345". With no
            // underscore the position is -1 and the whole string is returned.
            int position = uid.LastIndexOf('_');
            return uid.Remove(0, position + 1);
        }

        public static long GetTime()
        {
            // Milliseconds elapsed since the 1970-01-01 epoch, counted from the UTC clock.
            TimeSpan ts = new TimeSpan(System.DateTime.UtcNow.Ticks - new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks);
            return (long)ts.TotalMilliseconds;
        }

        public static bool EqualsWithHead(string full, string brief)
        {
            // A prefix test, so an empty brief matches any full string.
            if (brief.Length > full.Length)
                return false;
            return full.Substring(0, brief.Length) == brief;
        }

        static public T Get<T>(GameObject go, string subnode) where T : Component
        {
            if (go != null)
            {
                // FindChild accepts a slash path such as "Panel/Button". A null go or a missing
                // node gives null instead of throwing.
                Transform sub = go.transform.FindChild(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }

        static public T Get<T>(Transform go, string subnode) where T : Component
        {
            if (go != null)
            {
                Transform sub = go.FindChild(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }

        static public T Get<T>(Component go, string subnode) where T : Component
        {
            // Unlike the other overloads, this one has no null checks, so a missing subnode throws
            // rather than returning null.
            return go.transform.FindChild(subnode).GetComponent<T>();
        }

        static public T Add<T>(GameObject go) where T : Component
        {
            if (go != null)
            {
                // Every existing T on the object is destroyed before one fresh T is added. Destroy
                // is deferred to the end of the frame, so the old components still exist until
                // then.
                T[] ts = go.GetComponents<T>();
                for (int i = 0; i < ts.Length; ++i)
                {
                    if (ts[i] != null) GameObject.Destroy(ts[i]);
                }
                return go.gameObject.AddComponent<T>();
            }
            return null;
        }

        static public T Add<T>(Transform go) where T : Component
        {
            return Add<T>(go.gameObject);
        }

        static public GameObject Child(GameObject go, string subnode)
        {
            return Child(go.transform, subnode);
        }

        static public GameObject Child(Transform go, string subnode)
        {
            Transform tran = go.FindChild(subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        static public GameObject Peer(GameObject go, string subnode)
        {
            return Peer(go.transform, subnode);
        }

        static public GameObject Peer(Transform go, string subnode)
        {
            // Searches under the parent, so it finds a sibling of go by name.
            Transform tran = go.parent.FindChild(subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        public static string md5(string source)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(source);
            byte[] result = md5Hasher.ComputeHash(data, 0, data.Length);

            md5Hasher.Clear();

            string ret = "";
            for (int i = 0; i < result.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte digest yields a
                // 32-character string.
                ret += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
            }
            ret = ret.PadLeft(32, '0');
            return ret;
        }

        public static string md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, System.IO.FileMode.Open);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, the same form that md5
                    // produces.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, surfaces as a plain Exception that carries
                // only the original message.
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }

        static public void ClearChild(Transform go)
        {
            if (go == null) return;

            // Walks from the last child down to index 0 so that every child is visited.
            for (int i = go.childCount - 1; i >= 0; --i)
                GameObject.Destroy(go.GetChild(i).gameObject);
        }

        public static string GetFileText(string path)
        {
            return File.ReadAllText(path);
        }

        public static bool NetAvailable
        {
            get
            {
                // Any reachability, whether over a local network or mobile data, counts as
                // available.
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        public static bool IsWifi
        {
            get
            {
                // Local-area-network reachability is what this treats as wifi.
                return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static void Log(string str)
        {
            Debug.Log(str);
        }

        public static void LogWarning(string str)
        {
            Debug.LogWarning(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        public static void SaveToBinaryFile(string content, string path)
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(content);
            Debug.Log("SaveToBinaryFile size:" + data.Length + "\tcontent:" + content);
            for (int i = 0; i < data.Length; ++i)
            {
                // Each byte b is stored as 255 - b, e.g. 65 becomes 190. The readers apply the
                // same inversion, which undoes itself.
                data[i] = (byte)(255 - data[i]);
            }

            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    bw.Write(data, 0, data.Length);
                    bw.Flush();
                }
            }
        }

        public static string ReadFromBinaryFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                Debug.Log("length:" + fs.Length);
                byte[] data = new byte[fs.Length];

                // The file is read in a single Read call, with its length cast to int.
                fs.Read(data, 0, (int)fs.Length);

                for (int i = 0; i < data.Length; ++i)
                {
                    data[i] = (byte)(255 - data[i]);
                }
                int size = data.Length;
                // After inversion, one trailing newline byte is dropped. An empty file has no last
                // byte, so this index throws.
                if (data[data.Length - 1] == '\n')
                    --size;
                Debug.Log("ReadFromBinaryFile size:" + size);
                return System.Text.Encoding.UTF8.GetString(data, 0, size);
            }
        }

        public static string ReadFromMemory(byte[] data)
        {
            // Inverts the caller's array in place, so the passed buffer holds the restored bytes
            // afterwards.
            for (int i = 0; i < data.Length; ++i)
            {
                data[i] = (byte)(255 - data[i]);
            }
            int size = data.Length;
            if (data[data.Length - 1] == '\n')
                --size;
            Debug.Log("ReadFromBinaryFile size:" + size);

            return System.Text.Encoding.UTF8.GetString(data, 0, size);
        }

        static public string[] UnpackTextContent(string content)
        {
            string[] strArr = content.Split('\n');
            for (int i = 0; i < strArr.Length; ++i)
            {
                // Strips one trailing carriage return (13), so CRLF files yield the same lines as
                // LF files.
                if (strArr[i].Length > 0 && strArr[i][strArr[i].Length - 1] == 13)
                {
                    strArr[i] = strArr[i].Substring(0, strArr[i].Length - 1);
                }
            }
            return strArr;
        }

        public static string[] ReadArrFromBinaryFile(string path)
        {
            string content = ReadFromBinaryFile(path);

            return UnpackTextContent(content);
        }

        public static int ReadVersionNumFromBinaryFile(string path)
        {
            string[] strArr = ReadArrFromBinaryFile(path);
            // Expects the first line to look like prefix-number, e.g. "v-42" gives 42. Without a
            // dash, the [1] index throws, and a non-numeric part makes int.Parse throw.
            return int.Parse(strArr[0].Split('-')[1]);
        }

        public static Dictionary<string, BundlePackagerInfo> ReadDicFromBinaryFile(string path, bool tolower = false)
        {
            string content = ReadFromBinaryFile(path);

            string[] strArr = UnpackTextContent(content);

            Dictionary<string, BundlePackagerInfo> ret = new Dictionary<string, BundlePackagerInfo>();
            string[] temp = null;
            for (int i = 0; i < strArr.Length; ++i)
            {
                temp = strArr[i].Split('|');
                // Lines with fewer than two fields, such as a blank line, are skipped. A repeated
                // name makes Add throw.
                if (temp != null && temp.Length >= 2)
                {
                    BundlePackagerInfo info = new BundlePackagerInfo();
                    info.md5 = temp[1];
                    ret.Add(tolower ? temp[0].ToLower() : temp[0], info);
                }
            }
            return ret;
        }

        public static Dictionary<string, BundlePackagerInfo> ReadDicFromMemory(byte[] data, bool tolower = false)
        {
            string content = ReadFromMemory(data);

            string[] strArr = UnpackTextContent(content);

            Dictionary<string, BundlePackagerInfo> ret = new Dictionary<string, BundlePackagerInfo>();
            string[] temp = null;
            for (int i = 0; i < strArr.Length; ++i)
            {
                temp = strArr[i].Split('|');
                // This variant needs a third field holding an integer size, so two-field lines
                // that ReadDicFromBinaryFile accepts are skipped here.
                if (temp != null && temp.Length >= 3)
                {
                    BundlePackagerInfo info = new BundlePackagerInfo();
                    info.md5 = temp[1];
                    info.size = int.Parse(temp[2]);
                    ret.Add(tolower ? temp[0].ToLower() : temp[0], info);
                }
            }
            return ret;
        }

        public static string GetFileName(string orgName)
        {
            // Names are mapped to the 32-character MD5 hex of the original name.
            return md5(orgName);
        }

        public static void Rename(string src, string dest)
        {
            File.Move(src, dest);
            File.Delete(src);
        }

        static List<string> luaPaths = new List<string>();

        public static void PrintDic(Dictionary<string, string> dic)
        {
            foreach (var item in dic)
            {
                Debug.Log(item.Key + " " + item.Value);
            }
        }

        public static byte[] Sign(byte[] buff, int len)
        {
            string sign = "SIGN_KEY_PLACEHOLDER";
            int index = 0;
            for (int i = 0; i < len; i++)
            {
                index = index % sign.Length;
                // XORs the first len bytes of buff in place and returns the same array. Applying
                // it again with the same key restores the input, so one routine serves both
                // directions.
                buff[i] = (byte)(buff[i] ^ sign[index]);
            }

            return buff;
        }

        public static AssetBundle LoadBundle(string path)
        {
            var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] buf = new byte[fs.Length];
            fs.Read(buf, 0, (int)fs.Length);
            fs.Close();
            // Sign is applied to the bytes before LoadFromMemory, so the file on disk is expected
            // to hold Sign-transformed data.
            Sign(buf, buf.Length);
            return AssetBundle.LoadFromMemory(buf);
        }

        public static IEnumerator LoadBundleAsync(string path, Action<AssetBundle> callback)
        {
            if (!path.Contains("file://"))
                path = "file://" + path;
            WWW www = new WWW(path);
            yield return www;

            Debug.Log("path:" + path + "\tLoadBundleAsync Size:" + www.bytes.Length);
            var buff = www.bytes;
            www.Dispose();
            Sign(buff, buff.Length);
            callback(AssetBundle.LoadFromMemory(buff));
        }

        public static string CheckPath(string path)
        {
            // Checks only for "file:", so a path already carrying that text anywhere is returned
            // unchanged.
            if (!path.Contains("file:"))
                path = "file://" + path;
            return path;
        }

        public static int GetEnumMaxValue(Type type)
        {
            // Each boxed value is cast to int. For EDirection this returns 2, and GetEnumMinValue
            // on ServerIP returns -1.
            int max = int.MinValue;
            foreach (var item in Enum.GetValues(type))
            {
                if ((int)item > max)
                    max = (int)item;
            }
            return max;
        }

        public static int GetEnumMinValue(Type type)
        {
            int min = int.MaxValue;
            foreach (var item in Enum.GetValues(type))
            {
                if ((int)item < min)
                    min = (int)item;
            }
            return min;
        }

        /// <summary>
        /// 将点分十进制的版本号字符串转换为整型
        /// 例如：1.2.3 -> 10203
        /// </summary>
        static public int ConvertVersion(string version)
        {
            // Each part takes two decimal digits, so a part of 100 or more spills into the next
            // one: 1.0.100 and 1.1.0 both give 10100.
            if (string.IsNullOrEmpty(version))
                return 0;
            string[] strArr = version.Split('.');
            int ret = 0;
            for (int i = strArr.Length - 1, j = 0; i >= 0; --i)
            {
                j = strArr.Length - 1 - i;
                if (j == 0)
                {
                    ret += int.Parse(strArr[i]);
                }
                else
                {
                    ret += int.Parse(strArr[i]) * (int)Mathf.Pow(10, j * 2);
                }
            }
            return ret;
        }
    }
}
