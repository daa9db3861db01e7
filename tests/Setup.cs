using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part in the tests.</summary>
internal static class Host
{
    /// <summary>Sets a serialized field, as a scene does.</summary>
    internal static void Set(object target, string field, object value)
    {
        var type = target.GetType();
        FieldInfo f;
        while ((f = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)) == null)
        {
            type = type.BaseType;
        }
        Assert.True(f.IsDefined(typeof(SerializeField)));
        f.SetValue(target, value);
    }

    /// <summary>What Debug.Log writes while the action runs.</summary>
    internal static string Log(Action action)
    {
        var o = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { action(); } finally { Console.SetOut(o); }
        return w.ToString();
    }
}
