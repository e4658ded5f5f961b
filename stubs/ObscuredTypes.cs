// Stand-in for the anti-cheat toolkit (CodeStage.AntiCheat.ObscuredTypes): the Obscured types hold
// plain values, with no obscuring, and ObscuredPrefs is an in-memory store for the process.
using System;
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IFormattable
    {
        readonly int value;

        ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;
        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.value + 1);

        public override string ToString() => value.ToString();
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    public struct ObscuredFloat : IFormattable
    {
        readonly float value;

        ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.value;

        public override string ToString() => value.ToString();
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    public struct ObscuredBool
    {
        readonly bool value;

        ObscuredBool(bool value) { this.value = value; }

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.value;

        public override string ToString() => value.ToString();
    }

    public struct ObscuredString
    {
        readonly string value;

        ObscuredString(string value) { this.value = value; }

        public static implicit operator ObscuredString(string value) => new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value.value;

        public override string ToString() => value;
    }

    public static class ObscuredPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();

        public static bool HasKey(string key) => store.ContainsKey(key);

        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out var value) ? (string)value : defaultValue;

        public static void SetString(string key, string value) => store[key] = value;

        public static bool GetBool(string key, bool defaultValue = false) => store.TryGetValue(key, out var value) ? (bool)value : defaultValue;

        public static void SetBool(string key, bool value) => store[key] = value;

        public static void DeleteAll() => store.Clear();
    }
}
