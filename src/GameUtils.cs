/*
 * Shared helpers for the game: parsers for delimited strings, tab-separated text and 255-delimited
 * byte assets loaded from Resources; random picks and shuffles built on UnityEngine.Random; time,
 * colour and hex formatting; change-detecting setters; binary serialization to bytes or Base64
 * text; and saving offers, images and used-offer lists under Application.persistentDataPath.
 * Android storage paths are fetched through JNI once and then cached in static fields. The garden
 * and breed helpers read PlayerData.Current and the loaded language to build names. Instance
 * methods keep no state, so any GameUtils instance behaves the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
using System;
using System.IO;

public class GameUtils
{
    /// <summary>
    /// Cached canonical path of the activity's internal files directory; null until
    /// androidLocalDirPath first reads it.
    /// </summary>
    private static string _androidLocalDirPath;
    /// <summary>
    /// Cached canonical path of the activity's external files directory; null until
    /// androidExternalDirPath first reads it.
    /// </summary>
    private static string _androidExternalDirPath;

    public GameUtils()
    {
    }

    /// <summary>
    /// Skips the text before the first ';' and turns every later block into one dictionary of
    /// comma-separated key:value pairs. Example: "hdr;a:1,b:2;c:3" gives [{a:1,b:2},{c:3}]. A
    /// repeated key within a block throws from Dictionary.Add. A pair without ':', including an
    /// empty block, throws IndexOutOfRangeException.
    /// </summary>
    public List<Dictionary<string, string>> DecodeStringAsListOfDic(string data)
    {
        List<Dictionary<string, string>> res = new List<Dictionary<string, string>>();

        string[] blocks = data.Split(';');

        for(int i = 1; i < blocks.Length; i++){
            string[] entry = blocks[i].Split(',');
            Dictionary<string, string> dic = new Dictionary<string, string>();
            for(int j = 0; j < entry.Length; j++){
                // Only the first two ':' parts are used, so "a:1:2" stores a → 1.
                string[] keyvalue = entry[j].Split(':');
                dic.Add(keyvalue[0], keyvalue[1]);
            }
            res.Add(dic);
        }

        return res;
    }

    /// <summary>
    /// Splits on ',' and parses each piece with int.Parse, so "3,4,5" gives [3,4,5]. An empty
    /// string or a blank piece, as in "1,,2", throws FormatException.
    /// </summary>
    public int[] DecodeStringAsArrayInt(string data)
    {
        string[] splitdata = data.Split(',');

        return convertStringArrToIntArr(splitdata);
    }

    public string[] DecodeStringAsArrayStr(string data)
    {
        string[] splitdata = data.Split(',');
        return splitdata;
    }

    /// <summary>
    /// Parses comma-separated key:value pairs with int values, for example "gold:10,gem:2".
    /// Duplicate keys throw from Add, and non-numeric values throw FormatException.
    /// </summary>
    public Dictionary<string, int> DecodeStringAsDictionaryStringInt(string data)
    {
        Dictionary<string, int> res = new Dictionary<string, int>();
        
        string[] splits = data.Split(',');
        foreach(string w in splits){
            string[] keyvalue = w.Split(':');

            res.Add(keyvalue[0], int.Parse(keyvalue[1]));
        }

        return res;
    }

    /// <summary>
    /// The output keeps the input's order and length. int.Parse throws on any piece that isn't a
    /// whole number.
    /// </summary>
    public int[] convertStringArrToIntArr(string[] strarr)
    {
        int[] intarr = new int[strarr.Length];
        for (int i = 0; i < strarr.Length; i++)
        {
            intarr[i] = int.Parse(strarr[i]);
        }
        return intarr;
    }

    /// <summary>
    /// Reads a TextAsset from a Resources path as tab-separated rows, skips the first row as a
    /// header, and maps column 0 to column 1. Rows are split on '\n' only, so with "\r\n" line
    /// endings each value keeps a trailing '\r'. If the asset is missing, text is null and the
    /// first access throws.
    /// </summary>
    public Dictionary<string, string> LoadCSV(string resourcepath)
    {
        TextAsset text = Resources.Load(resourcepath) as TextAsset;
        string[] lines = text.text.Split('\n');

        Dictionary<string, string> data = new Dictionary<string, string>();

        for (int i = 1; i < lines.Length; i++)
        {
            // Parsing stops at the first empty row, so anything after a blank line is ignored; a
            // newline at the end of the file ends the loop the same way.
            if (lines[i] == string.Empty)
            {
                break;
            }
            string[] words = lines[i].Split('\t');
            // Duplicate keys throw from Add, and a row without a tab throws
            // IndexOutOfRangeException.
            data.Add(words[0], words[1]);
        }

        return data;
    }

    /// <summary>
    /// Reads the same header-plus-rows layout as LoadCSV, but turns each row into an int array.
    /// </summary>
    public List<int[]> LoadCSVAsList(string resourcepath)
    {
        TextAsset text = Resources.Load(resourcepath) as TextAsset;
        string[] lines = text.text.Split('\n');

        List<int[]> data = new List<int[]>();

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i] == string.Empty)
            {
                break;
            }
            string[] words = lines[i].Split('\t');
            // Joining the first two columns with ',' and splitting again lets either column hold
            // its own comma list: the row "1,2\t3" becomes [1,2,3]. Columns after the second are
            // ignored.
            string temp = words[0] + "," + words[1];
            string[] strarr = temp.Split(',');
            int[] intarr = convertStringArrToIntArr(strarr);

            data.Add(intarr);
        }

        return data;
    }

    /// <summary>
    /// Splits a binary TextAsset into segments, each ended by a 255 byte that is not part of the
    /// segment. Example: bytes 1,2,255,7,255 give [1,2] and [7]. Bytes after the last 255 are never
    /// added.
    /// </summary>
    public List<byte[]> Load_Level_File(string resourcepath)
    {
        TextAsset text = Resources.Load(resourcepath) as TextAsset;
        byte[] data = text.bytes;
        List<byte[]> res = new List<byte[]>();
        byte[] temp;
        int index = 0;
        for (int i = 0; i < data.Length; i++)
        {
            // The i - index > 0 guard skips empty segments. A 255 at the very start, or right
            // after another 255, does not close a segment, so that 255 stays as the first byte of
            // the next one.
            if (data[i] == 255 && i - index > 0)
            {
                temp = new byte[i - index];
                Buffer.BlockCopy(data, index, temp, 0, temp.Length);
                index = i + 1;
                res.Add(temp);
            }
        }

        return res;
    }

    /// <summary>
    /// percent is on a 0-100 scale with tenths precision. 12.5 becomes 125, and a draw from 0..999
    /// below 125 returns true, about 12.5% of the time. Exactly 0 and exactly 100 return early. The
    /// int cast drops digits past the first decimal, and any value above 100 always returns true.
    /// </summary>
    public static bool randomPercent(float percent)
    {
        if (percent == 0)
        {
            return false;
        }
        if (percent == 100)
        {
            return true;
        }
        int _percent = (int)(percent * 10);
        return UnityEngine.Random.Range(0, 1000) < _percent;
    }
    /// <summary>
    /// Range(0, 100) yields 0..99 and only 51..99 pass, so this returns true 49 times in 100.
    /// </summary>
    public static bool randomPercent()
    {
        return UnityEngine.Random.Range(0, 100) > 50;
    }

    /// <summary>
    /// Picks an index with probability given by its entry, read as percentages meant to total 100.
    /// Each positive entry owns a band on the 0..1000 line: [20, 30, 50] gives 0-200, 200-500 and
    /// 500-1000, so a draw of 350 returns 1. A draw on a shared edge such as 200 goes to the
    /// earlier index. Entries of zero or less are skipped, and a draw past the total returns 0.
    /// </summary>
    public static int randomRangePercent(float[] arrfloat)
    {
        // The int overload of Range is used, so the draw is a whole number from 0 to 999 stored in
        // a float.
        float fIndex = UnityEngine.Random.Range(0, 1000);
        float fsum = 0;
        float fprev = 0;
        for (int i = 0; i < arrfloat.Length; i++)
        {
            if (arrfloat[i] > 0)
            {
                fsum += arrfloat[i] * 10;
                if (fIndex >= fprev && fIndex <= fsum)
                {
                    return i;
                }

                fprev = fsum;
            }
        }
        return 0;
    }

    /// <summary>
    /// Shuffles in place by swapping every position with a random position anywhere in the list.
    /// Null and empty lists are left untouched.
    /// </summary>
    public static void Shuffle<T>(List<T> arr)
    {
        if (arr == null || arr.Count == 0)
        {
            return;
        }
        for (int i = 0; i < arr.Count; i++)
        {
            int index = UnityEngine.Random.Range(0, arr.Count);
            T temp = arr[i];
            arr[i] = arr[index];
            arr[index] = temp;
        }
    }

    /// <summary>
    /// Array counterpart of the list Shuffle with the same in-place swapping; unlike that one, this
    /// overload is an instance method.
    /// </summary>
    public void Shuffle<T>(T[] arr)
    {
        if (arr == null || arr.Length == 0)
        {
            return;
        }

        for (int i = 0; i < arr.Length; i++)
        {
            int index = UnityEngine.Random.Range(0, arr.Length);
            T temp = arr[i];
            arr[i] = arr[index];
            arr[index] = temp;
        }
    }

    /// <summary>
    /// Sorts the lists in place in descending order of their first element, swapping in any later
    /// list whose first value is larger. Element 0 of every ArrayList must be a boxed int, or the
    /// cast throws InvalidCastException. Fewer than two lists leaves the list unchanged.
    /// </summary>
    public static void sortArrayListAtFirst(List<System.Collections.ArrayList> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if ((int)list[i][0] < (int)list[j][0])
                {
                    System.Collections.ArrayList temp = list[i];
                    list[i] = list[j];
                    list[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Reports whether any value in list1 from index fromlist1 equals any value in list2 from index
    /// fromlist2. It compares every pair and stops at the first match. A start index at or past the
    /// end makes that side empty, so the answer is false.
    /// </summary>
    public bool IsIntersectListInt(List<int> list1, int fromlist1, List<int> list2, int fromlist2)
    {
        for (int i = fromlist1; i < list1.Count; i++)
        {
            for (int j = fromlist2; j < list2.Count; j++)
            {
                if (list1[i] == list2[j])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a second count into zero-padded hour, minute and second strings; 3725 gives "01",
    /// "02", "05". Hours do not wrap at 24, so 90000 gives "25". hasZero controls only the hour
    /// padding; minutes and seconds always get two digits.
    /// </summary>
    public static void formatTimeHHMM(long totalseconds, ref string outHour, ref string outMin, ref string outSec, bool hasZero = true)
    {
        // totalseconds / 3600 is already integer division on a long, so FloorToInt only converts
        // the result to int.
        int hours = Mathf.FloorToInt(totalseconds / 3600);
        int minutes = Mathf.FloorToInt(totalseconds % 3600 / 60);
        int seconds = Mathf.FloorToInt(totalseconds % 60);

        if (hours < 10 && hasZero)
        {
            outHour = "0" + hours;
        }
        else
        {
            outHour = hours.ToString();
        }

        if (minutes < 10)
        {
            outMin = "0" + minutes;
        }
        else
        {
            outMin = minutes.ToString();
        }

        if (seconds < 10)
        {
            outSec = "0" + seconds;
        }
        else
        {
            outSec = seconds.ToString();
        }
    }

    /// <summary>
    /// Same layout as formatTimeHHMM but from a count of minutes: 1500 gives days "01", hours "01",
    /// minutes "00". Days are never capped, and hasZero affects only the day padding.
    /// </summary>
    public static void formatTimeDDHHMM(long totalMinutes, ref string outDay, ref string outHour, ref string outMin, bool hasZero = true)
    {
        int days = Mathf.FloorToInt(totalMinutes / 1440);
        int hours = Mathf.FloorToInt(totalMinutes % 1440 / 60);
        int minutes = Mathf.FloorToInt(totalMinutes % 60);

        if (days < 10 && hasZero)
        {
            outDay = "0" + days;
        }
        else
        {
            outDay = days.ToString();
        }


        if (hours < 10)
        {
            outHour = "0" + hours;
        }
        else
        {
            outHour = hours.ToString();
        }

        if (minutes < 10)
        {
            outMin = "0" + minutes;
        }
        else
        {
            outMin = minutes.ToString();
        }
    }

    /// <summary>
    /// The ref outputs come before the input here. Minutes do not wrap into hours, so 3725 seconds
    /// gives "62" and "05".
    /// </summary>
    public static void formatTimeMMSS(ref string outMin, ref string outSec, int totalseconds)
    {
        int minutes = Mathf.FloorToInt(totalseconds / 60);
        int seconds = Mathf.FloorToInt(totalseconds % 60);
        if (minutes < 10)
        {
            outMin = "0" + minutes;
        }
        else
        {
            outMin = minutes.ToString();
        }

        if (seconds < 10)
        {
            outSec = "0" + seconds;
        }
        else
        {
            outSec = seconds.ToString();
        }
    }

    /// <summary>
    /// Returns -1 for a null or empty array, which a caller cannot tell apart from a stored -1.
    /// </summary>
    public int RandomItemInArray(int[] arr)
    {
        if (arr == null || arr.Length == 0)
        {
            return -1;
        }
        return arr[UnityEngine.Random.Range(0, arr.Length)];
    }

    /// <summary>
    /// Maps any t into the open range (-1, 1) as t / sqrt(1 + t²). 0 gives 0, 1 gives about 0.707,
    /// and large inputs approach ±1 with the same sign.
    /// </summary>
    public float Sigmoid(float t)
    {
        return t / Mathf.Sqrt(1.0f + t * t);
    }

    /// <summary>
    /// Unix time in whole seconds: UtcNow minus the UTC epoch built here, with the fraction dropped
    /// by the int cast.
    /// </summary>
    public static int getCurrentTimeSecond()
    {
        System.DateTime star = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int timeStamp = (int)(System.DateTime.UtcNow - star).TotalSeconds;
        return timeStamp;
    }

    /// <summary>
    /// Measures local wall-clock time against an epoch with unspecified kind, so the result is Unix
    /// time shifted by the device's UTC offset. It is on the same scale as getTomorrowTimeSecond.
    /// </summary>
    public static int getCurrentTimeSecondLocalTime()
    {
        System.DateTime star = new System.DateTime(1970, 1, 1, 0, 0, 0);
        int timeStamp = (int)(System.DateTime.Now - star).TotalSeconds;
        return timeStamp;
    }

    /// <summary>
    /// Local midnight at the start of the next day, on the same shifted scale as
    /// getCurrentTimeSecondLocalTime. Subtracting the two gives the seconds left until local
    /// midnight.
    /// </summary>
    public static int getTomorrowTimeSecond()
    {
        System.DateTime star = new System.DateTime(1970, 1, 1, 0, 0, 0);
        System.DateTime current = System.DateTime.Now.Date.AddDays(1);
        int timeStamp = (int)(current - star).TotalSeconds;
        return timeStamp;
    }

    /// <summary>
    /// Accepts "RRGGBB" or "RRGGBBAA", with "#" or "0x" removed wherever they occur; "#FF8000"
    /// gives (255,128,0,255). Alpha stays 255 unless exactly 8 digits remain. Fewer than 6 digits
    /// throws from Substring, and non-hex digits throw FormatException. The Color32 converts to
    /// Color on return.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Writes uppercase RRGGBB with no "#" and drops alpha, so HexToColor on the result always
    /// gives alpha 255.
    /// </summary>
    public static string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static UnityEngine.Vector3 ToVector3(Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }

    /// <summary>
    /// Returns a new array holding a, then b, then c if given. The inputs are not changed, and a
    /// null a or b throws.
    /// </summary>
    public static T[] ConCatArray<T>(T[] a, T[] b, T[] c = null)
    {
        T[] x = new T[a.Length + b.Length + (c != null ? c.Length : 0)];
        int i = 0;
        for (int ia = 0; ia < a.Length; ia++)
        {
            x[i] = a[ia];
            i += 1;
        }
        for (int ib = 0; ib < b.Length; ib++)
        {
            x[i] = b[ib];
            i += 1;
        }
        if (c != null)
        {
            for (int ic = 0; ic < c.Length; ic++)
            {
                x[i] = c[ic];
                i += 1;
            }
        }
        return x;
    }

    /// <summary>
    /// An empty list throws, because Range(0, 0) returns 0 and index 0 is out of range.
    /// </summary>
    public static T RandomInList<T>(List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Same rule as RandomInList: an empty array throws IndexOutOfRangeException.
    /// </summary>
    public static T RandomInArray<T>(T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Assigns newValue only when a channel differs and returns whether it did. r, g, b and a are
    /// compared with exact float equality.
    /// </summary>
    public static bool SetColor(ref Color currentValue, Color newValue)
    {
        bool isValueChanged = currentValue.r != newValue.r ||
                                currentValue.g != newValue.g ||
                                    currentValue.b != newValue.b ||
                                        currentValue.a != newValue.a;
        if (!isValueChanged)
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    /// <summary>
    /// Same change-and-report pattern for any struct, decided by currentValue.Equals(newValue).
    /// </summary>
    public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
    {
        if (currentValue.Equals(newValue))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    /// <summary>
    /// Two nulls count as unchanged, and a null current value is always replaced by a non-null one.
    /// Otherwise currentValue.Equals decides, so a type without an Equals override compares by
    /// reference.
    /// </summary>
    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
    {
        if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    /// <summary>
    /// Only the first character changes, using char.ToUpper, which follows the current culture.
    /// </summary>
    public static string UppercaseFirst(string s)
    {
        // Check for empty string.
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // Return char and concat substring.
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    /// <summary>
    /// Null input returns null instead of a byte array. BinaryFormatter throws unless the object
    /// graph is marked [Serializable].
    /// </summary>
    public static byte[] ObjectToByteArray(object obj)
    {
        if (obj == null)
            return null;
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf
            = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);

        return ms.ToArray();
    }

    /// <summary>
    /// Inverse of ObjectToByteArray for byte arrays it produced.
    /// </summary>
    public static object ByteArrayToObject(byte[] arrBytes)
    {
        MemoryStream memStream = new MemoryStream();
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binForm
            = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        memStream.Write(arrBytes, 0, arrBytes.Length);
        // Write leaves the position at the end, so the stream is rewound before Deserialize reads
        // from the start.
        memStream.Seek(0, SeekOrigin.Begin);
        object obj = binForm.Deserialize(memStream);
        return obj;
    }

    /// <summary>
    /// Produces "&lt;length&gt;:&lt;base64&gt;". DeserializeBase64 uses the length prefix to limit
    /// how many decoded bytes it reads.
    /// </summary>
    public static string SerializeBase64(System.Object o)
    {
        long nBytes = 0;
        byte[] buffer;
        using (MemoryStream ms = new MemoryStream())
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(ms, o);
            nBytes = ms.Length;
            buffer = ms.GetBuffer();
        }

        string s = buffer.Length.ToString() + ":" + Convert.ToBase64String(buffer, 0, buffer.Length, Base64FormattingOptions.None);
        return s;
    }


    /// <summary>
    /// Reads the decimal length before the first ':' and decodes the Base64 after it, then
    /// deserializes from only that many bytes. Input without ':' makes IndexOf return -1, and
    /// Substring(0, -1) throws.
    /// </summary>
    public static object DeserializeBase64(string s)
    {
        int colonLocation = s.IndexOf(':');
        int nBytes = Convert.ToInt32(s.Substring(0, colonLocation));
        byte[] bufferFromText = Convert.FromBase64String(s.Substring(colonLocation + 1));

        using (MemoryStream ms = new MemoryStream(bufferFromText, 0, nBytes))
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            return formatter.Deserialize(ms);
        }

    }

    #region Android Path

    /// <summary>
    /// On first read, asks the current Unity activity for its internal files directory through JNI
    /// and caches the canonical path; later reads return the cached string. The using blocks
    /// dispose each JNI handle.
    /// </summary>
    private static string androidLocalDirPath
    {
        get
        {
            if (_androidLocalDirPath == null)
            {
                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject obj_filesDir = obj_Activity.Call<AndroidJavaObject>("getFilesDir"))
                        {
                            _androidLocalDirPath = obj_filesDir.Call<string>("getCanonicalPath");
                        }
                    }
                }
            }
            return _androidLocalDirPath;
        }
    }

    /// <summary>
    /// Same lazy JNI lookup as androidLocalDirPath, using getExternalFilesDir(null) for the app's
    /// external files directory with no subfolder type.
    /// </summary>
    private static string androidExternalDirPath
    {
        get
        {
            if (_androidExternalDirPath == null)
            {
                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject obj_filesDir = obj_Activity.Call<AndroidJavaObject>("getExternalFilesDir", null))
                        {
                            _androidExternalDirPath = obj_filesDir.Call<string>("getCanonicalPath");
                        }
                    }
                }
            }
            return _androidExternalDirPath;
        }
    }

    /// <summary>
    /// Chooses the external directory when WRITE_EXTERNAL_STORAGE is granted and the internal one
    /// otherwise. Each path is looked up once, but the permission is checked on every read.
    /// </summary>
    public static string SavePath
    {
        get
        {
            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                return (androidExternalDirPath);
            }
            else return androidLocalDirPath;
        }
    }

    #endregion

    #region IOS Functions

    public static float GetIOSVersion()
    {
        return 0.0f;
    }

    #endregion


    /// <summary>
    /// Same parsing rules as HexToColor, but builds a float Color directly by dividing each byte by
    /// 255; "#FF8000" gives (1, about 0.502, 0, 1).
    /// </summary>
    public static Color ConvertHexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);

        float a = 1;
        float r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;

        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f;
        }

        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Writes the texture as PNG to name under persistentDataPath and replaces any existing file.
    /// EncodeToPNG needs a readable texture.
    /// </summary>
    public static void SaveImage(Texture2D texture, string name)
    {
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), bytes);
    }

    /// <summary>
    /// Returns null when the file does not exist. Texture2D.LoadImage resizes the texture to the
    /// decoded image, so the returned size comes from the file.
    /// </summary>
    public static Texture2D LoadImage(string name)
    {
        Texture2D texture = null;
        if (File.Exists(Path.Combine(Application.persistentDataPath, name)))
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, name));
            texture = new Texture2D(982, 747);
            texture.LoadImage(bytes);
        }

        return texture;
    }

    /// <summary>
    /// Writes GameConsts.UsedLocalOffer to offer.dat, one entry per line, replacing the file. A
    /// null list writes nothing and leaves any older file in place.
    /// </summary>
    public static void SaveUsedOffer()
    {
        if(GameConsts.UsedLocalOffer != null)
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "offer.dat"), GameConsts.UsedLocalOffer.ToArray());
        }
    }

    /// <summary>
    /// Restores GameConsts.UsedLocalOffer from offer.dat, one entry per line. The list is never
    /// left null: a missing file gives an empty list.
    /// </summary>
    public static void LoadUsedOffer()
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, "offer.dat")))
        {
            string[] url = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "offer.dat"));
            GameConsts.UsedLocalOffer = new List<string>(url);
        }
        else
        {
            GameConsts.UsedLocalOffer = new List<string>();
        }
    }

    /// <summary>
    /// Reads a binary-serialized DDNAOffer from name under persistentDataPath and attaches the
    /// image saved as the PNG name + "Image". Returns null when the data file is missing; if only
    /// the PNG is missing, Image becomes null.
    /// </summary>
    public static DDNAOffer LoadOffer(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        DDNAOffer offer = null;
        if (File.Exists(path))
        {
            using (FileStream fileToLoad = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var deserializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                offer = (DDNAOffer)deserializer.Deserialize(fileToLoad);
                offer.Image = LoadImage(name + "Image");
                fileToLoad.Close();
            }
        }

        return offer;
    }

    /// <summary>
    /// Counterpart of LoadOffer: overwrites the data file, then saves offer.Image as name + "Image"
    /// after the stream has closed.
    /// </summary>
    public static void SaveOffer(DDNAOffer offer, string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        using (FileStream fileToSave = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            var serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            serializer.Serialize(fileToSave, offer);
            fileToSave.Close();
        }
        GameUtils.SaveImage(offer.Image, name + "Image");
    }

    /// <summary>
    /// Input.mousePosition has z = 0, so the screen point is converted at zero distance from the
    /// camera.
    /// </summary>
    public static Vector3 GetMouseWorldPosition(Camera camera)
    {
        return camera.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// True for any of the three simulation scene names; the active scene is read again for each
    /// comparison.
    /// </summary>
    public static bool IsInSimulationScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "State_Simulation" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "State_Simulation_Sky" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "State_Simulation_WonderLand";
    }

    public static bool IsInMatch3Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "State_Game";
    }

    /// <summary>
    /// Returns the display name of the last unlocked garden among the first 5, 8 or 11 entries of
    /// PlayerData.Current.gardens, or an empty string when there is no current player. Unlock 2
    /// gives 11 even without unlock 1. If no garden in range is unlocked, the ID stays empty and
    /// GetGardenName returns its default display text.
    /// </summary>
    public static string GetLastGarden()
    {
        string lastOpenedGarden = string.Empty;
        if (PlayerData.Current == null)
        {
            return lastOpenedGarden;
        }
        List<GardenInfo> gardens = PlayerData.Current.gardens;
        List<int> unlock = PlayerData.Current.GardernUnlock;

        int numbergarden = 5;
        // A null GardernUnlock throws inside the try and the exception is swallowed, so the count
        // stays 5.
        try
        {
            if (unlock.Contains(1)) {
                numbergarden = 8;
            }
            if (unlock.Contains(2))
            {
                numbergarden = 11;
            }
        }
        catch(Exception) { }


        // Later entries overwrite earlier ones, so the unlocked garden with the highest index
        // wins. gardens must hold at least numbergarden entries, or the indexer throws.
        for (int i = 0; i < numbergarden; i++)
        {
            if (gardens[i].isUnblock)
            {
                lastOpenedGarden = gardens[i].mID;
            }
        }

        return GameUtils.GetGardenName(lastOpenedGarden, false);
    }


    /// <summary>
    /// Maps a garden ID to an upper-case analytics key, or, with isAnalytic false, to that garden's
    /// display string. Unknown or empty IDs give "NONE" or "Loading...".
    /// </summary>
    public static string GetGardenName(string id, bool isAnalytic = true)
    {
        switch (id)
        {
            case "GardenSummer":
                if (isAnalytic)
                    return "SUMMER";
                else
                    return "\u590f\u5b63\u82b1\u56ed";
            case "GardenFall":
                if (isAnalytic)
                    return "RED_LEAVES";
                else
                    return "\u7ea2\u53f6";
            case "GardenWinter":
                if (isAnalytic)
                    return "FROZEN_BAMBOO";
                else
                    return "\u51b7\u51bb\u7af9";
            case "GardenGalaxy":
                if (isAnalytic)
                    return "GALAXY";
                else
                    return "\u661f\u7cfb";
            case "GardenCandy":
                if (isAnalytic)
                    return "CANDY";
                else
                    return "\u7cd6\u679c";
            case "GardenHeaven":
                if (isAnalytic)
                    return "HEAVEN";
                else
                    return "\u4e91";
            case "GardenSpaceship":
                if (isAnalytic)
                    return "SPACE_STATION";
                else
                    return "\u7a7a\u95f4\u7ad9";
            case "GardenCrystal":
                if (isAnalytic)
                    return "CRYSTAL";
                else
                    return "\u6c34\u6676";
            case "GardenWonderLand":
                if (isAnalytic)
                    return "WONDER_LAND";
                else
                    return "\u5947\u5883";
            case "GardenChess":
                if (isAnalytic)
                    return "CHESS_PLAYGROUND";
                else
                    return "\u8c61\u68cb\u64cd\u573a";
            case "GardenRoseCastle":
                if (isAnalytic)
                    return "ROSE_CASTLE";
                else
                    return "\u73ab\u7470\u57ce\u5821";
            default:
                if (isAnalytic)
                    return "NONE";
                else
                    return "Loading...";
        }
    }

    /// <summary>
    /// Under the zh-CHS culture, looks the breed up in the table below by the enum's integer value.
    /// Other cultures, and values at or past the table's end, fall back to the enum name. Slot 0 is
    /// empty, so value 0 gives an empty string under zh-CHS, and some slots hold Latin names
    /// instead of escaped text.
    /// </summary>
    public static string GetBreedCatChineseName(MeowSkin skin)
    {
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "zh-CHS")
        {
            string[] name =
            {
                string.Empty,
                "\u7F8E\u56FD\u77ED\u5C3E\u732B",
                "Balinese",
                "\u5b5f\u52a0\u62c9\u732b",
                "\u5b5f\u4e70\u732b",
                "Cymric",
                "\u57c3\u53ca\u732b",
                "\u5f02\u56fd\u77ed\u6bdb\u732b",
                "\u7f05\u56e0\u732b",
                "\u9a6c\u6069\u5c9b\u732b",
                "\u66fc\u5207\u5806\u732b",
                "Nebelung",
                "\u632a\u5a01\u68ee\u6797\u732b",
                "\u5154\u72f2",
                "RagaMuffin",
                "\u4fc4\u7f57\u65af\u84dd\u732b",
                "\u6c99\u6f20\u732b",
                "SerkirkRex",
                "\u96ea\u978b\u732b",
                "\u7d22\u9a6c\u5229\u732b",
                "\u65af\u82ac\u514b\u65af\u732b",
                "\u4e1c\u5947\u5c3c\u732b",
                "\u571f\u8033\u5176\u5b89\u54e5\u62c9\u732b",
                "\u571f\u8033\u5176\u68b5\u732b",
                "\u53cc\u9762\u732b",
                "\u661f\u7cfb\u732b",
                "\u7cd6\u679c\u732b",
                "\u4f2f\u66fc\u732b",
                "\u897f\u4f2f\u5229\u4e9a\u732b",
                "\u65b0\u52a0\u5761\u732b",
                "Lambkin",
                "OjosAzules",
                "\u6b27\u897f\u732b",
                "\u7f05\u7538\u732b",
                "\u7eff\u8272\u732b",
                "Burmilla",
                "\u590d\u6d3b\u8282\u732b",
                "\u7F8E\u56FD\u77ED\u6BDB\u732B",
                "Napoleon",
                "\u6CE2\u65AF\u732B",
                "DevonRex",
                "\u6C16\u732B",
            };

            int index = (int) skin;

            if (index < name.Length)
            {
                return name[index];
            }
        }

        return skin.ToString();
    }

    /// <summary>
    /// Converts an enum member name to its MeowSkin value by matching it against the names of
    /// values 1 to 41, then calls the enum overload. The value is the position found plus one, so
    /// the name at list index 2 maps to value 3. An unknown name gives IndexOf -1 and value 0,
    /// which under zh-CHS returns the empty first table slot. Any exception returns the input
    /// unchanged.
    /// </summary>
    public static string GetBreedCatChineseName(string skin)
    {
        //1 - 41
        List<string> skinParameters = new List<string>();
        for (int i = 1; i <= 41; i++)
        {
            skinParameters.Add(((MeowSkin)(i)).ToString());
        }

        try
        {
            MeowSkin skinData = (MeowSkin)(skinParameters.IndexOf(skin) + 1);
            return GameUtils.GetBreedCatChineseName(skinData);
        }
        catch(Exception)
        {
        }

        return skin;
    }
}
