// Stand-in for NGUI's EventDelegate: a callback kept in a list and run with Execute (NGUI cannot be had here).
using System;
using System.Collections.Generic;

public class EventDelegate
{
    readonly Action callback;
    public EventDelegate(Action call) { callback = call; }
    public bool isValid { get { return callback != null; } }
    public bool Execute() { if (callback == null) return false; callback(); return true; }
    public override bool Equals(object obj) { return obj is EventDelegate d && (ReferenceEquals(d, this) || callback != null && callback.Equals(d.callback)); }
    public override int GetHashCode() { return callback == null ? 0 : callback.GetHashCode(); }

    // Runs every delegate in the list; one removed by an earlier one while the list runs is skipped.
    public static void Execute(List<EventDelegate> list) { if (list == null) return; foreach (EventDelegate d in list.ToArray()) if (list.Contains(d)) d.Execute(); }
    public static bool IsValid(List<EventDelegate> list) { return list != null && list.Exists(d => d != null && d.isValid); }
    public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
    public static bool Remove(List<EventDelegate> list, EventDelegate del) { return list != null && list.Remove(del); }
}
