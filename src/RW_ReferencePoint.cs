/*
 * Creates helper transforms that follow an anchor, which is an ILS runway, a scene TargetTag, or a
 * latitude/longitude/altitude point. Each factory builds a new GameObject under
 * RW_WorldManager.instance.Airs, adds this component with updateEvery 0.5, stores the anchor and
 * places the object once. UpdateEvery then places it again from the stored anchor. The ILS and tag
 * factories destroy the object and return null when nothing matches, while the world-point factory
 * always returns a transform.
 */
using System.Linq;
using UnityEngine;

public class RW_ReferencePoint : UpdateEveryBase
{
    /// <summary>
    /// Offsets start at zero, so a factory that leaves them unset adds nothing.
    /// </summary>
    public RW_ReferencePoint()
    {
        Offset = Vector3.zero;
        AngleOffset = Vector3.zero;
    }

    public Vector3 Offset;
    public Vector3 AngleOffset;
    /// <summary>
    /// Only one anchor kind is set per instance; UpdateEvery checks ILS_ID_Target first, then
    /// IdentTarget, then falls back to the coordinates.
    /// </summary>
    private string ILS_ID_Target;
    private string IdentTarget;
    private float Latitude;
    private float Longitude;
    private float Altitude;
    private float Orientation;
    
    public static Transform CreateLinkedToILS(string AirportIdent, bool reverse, string _scope)
    {
        // Defaults are 10 up, -5 on X, 180 on Y and runway index 0, the same placement
        // RW_NavigationManager gives its AccurateILSCalculator.
        return CreateLinkedToILS(AirportIdent, reverse, Vector3.up * 10, Vector3.right * -5 + Vector3.up * 180, _scope);
    }

    public static Transform CreateLinkedToILS(string AirportIdent, bool reverse, Vector3 offset, Vector3 angleOffset, string _scope)
    {
        return CreateLinkedToILS(AirportIdent, 0, reverse, offset, angleOffset, _scope);
    }

    public static Transform CreateLinkedToILS(string AirportIdent, int runwayIndex, bool reverse, Vector3 offset, Vector3 angleOffset, string _scope)
    {
        GameObject ObjRefPoint = new GameObject();
        RW_ReferencePoint refPoint = ObjRefPoint.AddComponent<RW_ReferencePoint>();
        refPoint.updateEvery = 0.5f;
        ObjRefPoint.transform.parent = RW_WorldManager.instance.Airs;

        // Matches every ILS whose ILS_ID begins with the airport ident, an underscore and the
        // runway index, e.g. "XYZ_0" for ident XYZ and index 0.
        var ILS = from a in RW_ILS.AllILSs
                  where a.ILS_ID.StartsWith(string.Format("{0}_{1}", AirportIdent, runwayIndex))
                  select a;

        // At least two matching runways are required so that reverse can pick the second. On
        // failure the created object is destroyed and null is returned.
        if (ILS != null && ILS.Count() > 1)
        {
            // The matches are ordered by runwayOrder; reverse takes the second, otherwise the
            // first. The exact ILS_ID is stored, so later updates follow that one ILS.
            RW_ILS ILS_target = ILS.OrderBy(a => a.runwayOrder).ElementAt(reverse ? 1 : 0);

            refPoint.ILS_ID_Target = ILS_target.ILS_ID;
            ObjRefPoint.name = string.Format("ReferencePointTo_ILS_{0}_{1}", ILS_target.ILS_ID, _scope);

            refPoint.Offset = offset;
            refPoint.AngleOffset = angleOffset;
            refPoint.transform.position = ILS_target.transform.position + refPoint.Offset;
            refPoint.transform.eulerAngles = ILS_target.transform.eulerAngles + angleOffset;
            return ObjRefPoint.transform;
        }

        Destroy(ObjRefPoint);
        return null;
    }

    public static Transform CreateLinkedToTargetTag(string Ident, Vector3 offset, string _scope)
    {
        GameObject ObjRefPoint = new GameObject();
        RW_ReferencePoint refPoint = ObjRefPoint.AddComponent<RW_ReferencePoint>();
        refPoint.updateEvery = 0.5f;
        ObjRefPoint.transform.parent = RW_WorldManager.instance.Airs;
        // IdentTarget is set before the lookup, and the object is destroyed anyway if the lookup
        // fails.
        refPoint.IdentTarget = Ident;

        // Matches the tag's GameObject name, not its Name field.
        var fsTarget = TargetTag.AllTargetTags.Where(a => a.name.Equals(Ident)).FirstOrDefault();
        if (fsTarget != null)
        {
            ObjRefPoint.name = string.Format("ReferencePointTo_IDENT_{0}_{1}", Ident, _scope);

            refPoint.Offset = offset;
            refPoint.transform.position = fsTarget.transform.position + refPoint.Offset;
            // AngleOffset stays zero, so the point copies the tag's rotation.
            refPoint.transform.eulerAngles = fsTarget.transform.eulerAngles;
            return ObjRefPoint.transform;
        }

        Destroy(ObjRefPoint);
        return null;
    }

    public static Transform CreateLinkedToWorldPoint(float lat, float lon, float alt, float orientation, string _scope)
    {
        GameObject ObjRefPoint = new GameObject();
        RW_ReferencePoint refPoint = ObjRefPoint.AddComponent<RW_ReferencePoint>();
        refPoint.updateEvery = 0.5f;
        ObjRefPoint.transform.parent = RW_WorldManager.instance.Airs;

        refPoint.Latitude = lat;
        refPoint.Longitude = lon;
        refPoint.Altitude = alt;
        refPoint.Orientation = orientation;

        // The name holds the coordinates cut to integers, so nearby points share a name unless
        // _scope differs.
        ObjRefPoint.name = string.Format("ReferencePointTo_Coord_{0}_{1}_{2}_{3}", (int)lon, (int)lat, (int)alt, _scope);

        // Offset is still zero at this point; only the yaw comes from orientation.
        refPoint.transform.position = RW_WorldManager.instance.WorldPositionFromCoords(refPoint.Latitude, refPoint.Longitude, refPoint.Altitude) + refPoint.Offset;
        refPoint.transform.eulerAngles = new Vector3(0, refPoint.Orientation, 0);
        return ObjRefPoint.transform;
    }

    /// <summary>
    /// If the anchor can no longer be found, the transform keeps its last placement.
    /// </summary>
    protected override void UpdateEvery()
    {
        base.UpdateEvery();
        if (!string.IsNullOrEmpty(ILS_ID_Target))
        {
            var fsILS = RW_ILS.AllILSs.Where(a => a.ILS_ID.Equals(ILS_ID_Target)).FirstOrDefault();
            if (fsILS != null)
            {
                transform.position = fsILS.transform.position + Offset;
                transform.eulerAngles = fsILS.transform.eulerAngles + AngleOffset;
            }
        }
        else if (!string.IsNullOrEmpty(IdentTarget))
        {
            var fsTarget = TargetTag.AllTargetTags.Where(a => a.name.Equals(IdentTarget)).FirstOrDefault();
            if (fsTarget != null)
            {
                transform.position = fsTarget.transform.position + Offset;
                transform.eulerAngles = fsTarget.transform.eulerAngles + AngleOffset;
            }
        }
        else
        {
            // Coordinate anchors ignore AngleOffset and are recomputed from
            // WorldPositionFromCoords on each update.
            transform.position = RW_WorldManager.instance.WorldPositionFromCoords(Latitude, Longitude, Altitude) + Offset;
            transform.eulerAngles = new Vector3(0, Orientation, 0);
        }
    }
}
