// Stand-in for the engine's trigger events: each fixed step the colliders' world boxes are overlapped and OnTriggerEnter/Stay/Exit sent (the engine cannot be had here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Contacts
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Live(Collider c) { return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy; }

        // Pairs where one is a trigger and at least one has a Rigidbody, as the engine reports them; wheels take no part.
        internal static void Step()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(c is WheelCollider)).ToArray();
            Bounds[] box = all.Select(c => c.bounds).ToArray();
            Rigidbody[] body = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                if (body[i] == null) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    if (i == j || body[j] == body[i] || (body[j] != null && j < i) || !(all[i].isTrigger || all[j].isTrigger)) continue;
                    if (!box[i].Intersects(box[j]) || !all[i].Overlaps(all[j]) || !all[j].Overlaps(all[i])) continue;
                    var pair = all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]);
                    now.Add(pair);
                    Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            if (Live(pair.a) && Live(pair.b)) Send(pair.b, pair.a, message);
        }
        // To the collider's object and to its body's object; disabled scripts get it too, as in the engine.
        static void Send(Collider to, Collider other, string message)
        {
            GameObject go = to.gameObject;
            Rigidbody rb = to.attachedRigidbody;
            foreach (GameObject target in rb == null || rb.gameObject == go ? new[] { go } : new[] { go, rb.gameObject })
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                    if (!mb.destroyed && mb.awoken) Messages.Send(mb, message, other);
        }
    }
}
