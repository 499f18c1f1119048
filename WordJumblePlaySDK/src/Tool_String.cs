/*
 * Static helpers turn loosely typed values, mostly strings and entries of a Hashtable or string
 * dictionary, into strings, numbers, booleans, vectors and dates, and turn vectors and times into
 * underscore-joined text. The keyed getters share one pattern: a null table, a missing key or a
 * null value gives an empty string. That string is then passed to the string parser of the target
 * type, which falls back to its default. Number and date parsing and the two-decimal vector output
 * use the current culture, since no format provider is passed. No state is kept, so calls may come
 * in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 字符串工具类
    /// </summary>
    public class Tool_String
    {
        public Tool_String()
        {
        }

        /// <summary>
        /// 去除字符串中的空格，并且把中文的逗号变成英文的逗号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetString(string str)
        {
            // Only the plain space is removed, not tabs or other whitespace. For example "a ，b"
            // becomes "a,b". A null str throws.
            return str.Replace(" ", string.Empty).Replace("，", ",");
        }

        public static string GetString(Vector3 pos)
        {
            // Each axis is rounded to two decimals, so (1, 1.5, -2) gives "1.00_1.50_-2.00".
            return pos.x.ToString("0.00") + "_" + pos.y.ToString("0.00") + "_" + pos.z.ToString("0.00");
        }

        /// <summary>
        /// length selects how many fields are joined: 3 gives time only, 6 adds the date, and 7
        /// also adds milliseconds. Any other value returns an empty string.
        /// </summary>
        public static string GetString(DateTime info, int length)
        {
            string _str = string.Empty;
            if (length == 3)
            {
                // Fields are not zero-padded, so 09:05:03 gives "9_5_3".
                _str = info.Hour.ToString() + "_" + info.Minute.ToString() + "_" + info.Second.ToString();
            }
            else if (length == 6)
            {
                _str = info.Year.ToString() + "_" + info.Month.ToString() + "_" + info.Day.ToString() + "_" + info.Hour.ToString() + "_" + info.Minute.ToString() + "_" + info.Second.ToString();
            }
            else if (length == 7)
            {
                _str = info.Year.ToString() + "_" + info.Month.ToString() + "_" + info.Day.ToString() + "_" + info.Hour.ToString() + "_" + info.Minute.ToString() + "_" + info.Second.ToString() + "_" + info.Millisecond.ToString();
            }

            return _str;
        }

        public static string GetString(Hashtable data, string key)
        {
            string _str = string.Empty;
            // All three checks come before the read, so a null table, a missing key or a null
            // value all return an empty string.
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            return _str;
        }

        public static string GetString(Dictionary<string, string> data, string key)
        {
            string _str = string.Empty;
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            return _str;
        }

        public static int GetInt(string str, int defult = 0)
        {
            int _int = defult;
            // TryParse sets its out value to 0 on failure, so the default must be assigned again
            // here.
            if (!int.TryParse(str, out _int))
            {
                _int = defult;
            }

            return _int;
        }

        public static int GetInt(Hashtable data, string key)
        {
            string _str = string.Empty;
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            // A missing entry passes an empty string, so the result falls back to 0.
            return Tool_String.GetInt(_str);
        }

        public static float GetFloat(string str, float defult = 0)
        {
            float _float = defult;
            // Resets to the default because a failed TryParse leaves 0 in the out value.
            if (!float.TryParse(str, out _float))
            {
                _float = defult;
            }

            return _float;
        }

        public static float GetFloat(Hashtable data, string key)
        {
            string _str = string.Empty;
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            return Tool_String.GetFloat(_str);
        }

        public static double GetDouble(string str, double defult = 0)
        {
            double _double = defult;
            if (!double.TryParse(str, out _double))
            {
                _double = defult;
            }

            return _double;
        }

        public static double GetDouble(Hashtable data, string key)
        {
            string _str = string.Empty;
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            return Tool_String.GetDouble(_str);
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false" in any letter case. Text such as "1"
        /// returns the default; use GetBool0And1 for that form.
        /// </summary>
        public static bool GetBool(string str, bool defult = false)
        {
            bool _bool = defult;
            if (!bool.TryParse(str, out _bool))
            {
                _bool = defult;
            }

            return _bool;
        }

        public static bool GetBool(Hashtable data, string key)
        {
            string _str = string.Empty;
            if (data != null && data.ContainsKey(key) && data[key] != null)
            {
                _str = data[key].ToString();
            }

            return Tool_String.GetBool(_str);
        }

        public static Vector3 GetVector3(Hashtable data)
        {
            Vector3 _pos = Vector3.zero;
            // Each of the keys "x", "y" and "z" must be present with a non-null value. Text that
            // does not parse becomes 0 on that axis.
            _pos = new Vector3(GetFloat(data["x"].ToString()), GetFloat(data["y"].ToString()), GetFloat(data["z"].ToString()));
            return _pos;
        }

        public static string GetASCIIStringLower(int UnitId)
        {
            Byte[] _Byte = new Byte[1];
            // The offset maps 1 to ASCII 97, so UnitId 1 gives "a" and 26 gives "z".
            _Byte[0] = (byte)(96 + UnitId);
            return System.Text.Encoding.ASCII.GetString(_Byte);
        }

        public static string GetASCIIStringUpper(int UnitId)
        {
            Byte[] _Byte = new Byte[1];
            // The offset maps 1 to ASCII 65, so UnitId 1 gives "A".
            _Byte[0] = (byte)(64 + UnitId);
            return System.Text.Encoding.ASCII.GetString(_Byte);
        }

        public static DateTime GetDateTime(Hashtable data, string key)
        {
            // An empty or missing value returns the current time. A value that does not parse
            // returns DateTime.MinValue, because TryParse overwrites the out value.
            DateTime _dt = DateTime.Now;
            string _str = Tool_String.GetString(data, key);
            if (!string.IsNullOrEmpty(_str))
            {
                DateTime.TryParse(_str, out _dt);
            }

            return _dt;
        }

        public static DateTime GetDateTime(string str)
        {
            // Same fallbacks as the keyed overload: the current time for null or empty input,
            // DateTime.MinValue for text that does not parse.
            DateTime _dt = DateTime.Now;
            if (!string.IsNullOrEmpty(str))
            {
                DateTime.TryParse(str, out _dt);
            }

            return _dt;
        }

        public static bool GetBool0And1(string str, bool defult = false)
        {
            bool _bool = defult;
            if (!string.IsNullOrEmpty(str))
            {
                // Only the exact string "1" maps to true. Any other non-empty text maps to false,
                // and null or empty returns the default.
                if (str == "1")
                {
                    _bool = true;
                }
                else
                {
                    _bool = false;
                }
            }

            return _bool;
        }

        public static string GetSpliteString(string str, char separator, int index)
        {
            // str must be non-null and index must be non-negative. For "a,b,c" with ',', index 1
            // gives "b" and index 5 gives an empty string.
            string[] _Strings = str.Split(separator);
            if (index < _Strings.Length)
            {
                return _Strings[index];
            }
            return string.Empty;
        }

        /// <summary>
        /// 小数点后不进1
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int GetIntToDown(float value)
        {
            // This rounds toward negative infinity, not toward zero: 1.7 gives 1 and -1.5 gives
            // -2.
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// 小数点后进1
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int GetIntToTop(float value)
        {
            // 1.2 gives 2 and -1.5 gives -1.
            return (int)Math.Ceiling(value);
        }

        public static string GetStringUTF8(string info)
        {
            // Encoding and decoding again returns the same text for well-formed strings.
            byte[] tempBytes = Encoding.UTF8.GetBytes(info);
            info = Encoding.UTF8.GetString(tempBytes);
            return info;
        }

        public static string GetStringUTF8(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
