// Stand-in for the FS host's FsUtil library: parsing, times, the progress bar and Util.XmlElement.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace WelviTro.FsUtil
{
    public static class Util
    {
        static readonly CultureInfo C = CultureInfo.InvariantCulture;

        public static bool ParseDouble(string s, out double d) { return double.TryParse(s, NumberStyles.Float, C, out d); }
        public static bool ParseInt(string s, out int i) { return int.TryParse(s, NumberStyles.Integer, C, out i); }
        public static bool ParseShort(string s, out short i) { return short.TryParse(s, NumberStyles.Integer, C, out i); }

        /// <summary>Booleans are stored as 1|0; true|false is read too.</summary>
        public static bool ParseBool(string s, out bool b)
        {
            b = s == "1" || s == "true";
            return b || s == "0" || s == "false";
        }

        public static string Format(object v)
        {
            if (v is bool b) return b ? "1" : "0";
            if (v is double d) return d.ToString("0.######", C);
            if (v is TimeSpan ts) return ts.ToString(@"hh\:mm\:ss", C);
            return Convert.ToString(v, C);
        }

        /// <summary>An element named after the object's class (or element_name), with its public fields and properties as lower-case attributes; null values are left out.</summary>
        public static string XmlElement(object o, string element_name)
        {
            StringBuilder sb = new StringBuilder("<" + (element_name ?? o.GetType().Name));
            foreach (MemberInfo m in o.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = m is FieldInfo f ? f.GetValue(o) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(o) : null;
                if (v != null)
                    sb.Append(' ').Append(m.Name.ToLowerInvariant()).Append("=\"").Append(System.Security.SecurityElement.Escape(Format(v))).Append('"');
            }
            return sb.Append(" />").ToString();
        }
    }

    /// <summary>A point in time with its UTC offset, as the .fsdb writes it (ISO 8601).</summary>
    public class Time : IComparable<Time>
    {
        public DateTimeOffset Value;

        public Time(DateTimeOffset value) { Value = value; }

        /// <summary>allow_empty: an empty string is a valid "no time" (t = null).</summary>
        public static bool ParseTime(string s, bool allow_empty, out Time t)
        {
            t = null;
            if (string.IsNullOrEmpty(s)) return allow_empty;
            if (!DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset v)) return false;
            t = new Time(v);
            return true;
        }

        public double Hours(Time from) { return (Value - from.Value).TotalHours; }
        public Time AddSeconds(double s) { return new Time(Value.AddSeconds(s)); }
        public int CompareTo(Time o) { return Value.CompareTo(o.Value); }
        public override string ToString() { return Value.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture); }
    }

    /// <summary>What the engine reports its progress to; FS shows it in its status bar.</summary>
    public class ProgressBar
    {
        public int Value;
        public void Report(int percent) { Value = percent; }
    }
}

// The plug-ins name these two namespaces in their usings but use none of their types; a namespace only
// exists in another assembly through a type, so each holds one.
namespace WelviTro.FsUtil.Progress
{
    /// <summary>The host's background worker that reports progress.</summary>
    public class ProgressWorker { }
}

namespace WelviTro.FsUtil.Math
{
    /// <summary>The host's math helpers.</summary>
    public static class Geometry { }
}
