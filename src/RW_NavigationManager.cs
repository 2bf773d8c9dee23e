/*
 * Keeps one navigation target, either a map waypoint or a scene TargetTag, and writes the
 * aircraft's guidance toward it into NavigationState. UpdateEvery gathers enabled tags and
 * promotes those the aircraft has come within range of to waypoints. It also resolves the stored
 * ident again and fills the state for waypoint targets from geographic coordinates. Update fills
 * the state every frame for tag targets from scene positions, with ILS angles when the tag has
 * RW_ILS children. SetTarget, SetWaypoint, SetTargetTag and NextTargetTag change the selection and
 * share currentWaypoint, currentTargetTag, currentIdent and the ILS list; SetTargetTag always
 * clears the waypoint, so after these methods at most one of the two is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RW_NavigationManager : UpdateEveryBase
{
    public RW_AccurateILSCalculator AccurateILSCalculator;
    /// <summary>
    /// Set in Awake, so other code reaches whichever instance woke last.
    /// </summary>
    public static RW_NavigationManager instance;
    [HideInInspector]
    public RW_NavigationState NavigationState;

    /// <summary>
    /// Grows from TargetTag.AllTargetTags in UpdateEvery and loses entries only once they compare
    /// equal to null.
    /// </summary>
    [HideInInspector]
    public List<TargetTag> TargetTags = new List<TargetTag>();
    [HideInInspector]
    public string PrevIdent;

    private RW_Waypoint currentWaypoint;
    private TargetTag currentTargetTag;
    /// <summary>
    /// Holds the tag Name, the airport Ident, or the uid of a non-airport waypoint. Clearing the
    /// selection does not clear it, so UpdateEvery can select the target again once its tag becomes
    /// available.
    /// </summary>
    private string currentIdent = string.Empty;

    [HideInInspector]
    public List<RW_ILS> ILSs = new List<RW_ILS>();
    /// <summary>
    /// Reset to 0 when a tag with ILS children is selected, advanced by NextILS, and overwritten by
    /// SetTarget(RW_NavigationTarget).
    /// </summary>
    private int ilsIndex = 0;
    
    public RW_Waypoint CurrentWaypoint
    {
        get
        {
            return currentWaypoint;
        }
    }

    public TargetTag CurrentTargetTag
    {
        get
        {
            return currentTargetTag;
        }
    }

    public string CurrentIdent
    {
        get
        {
            return currentIdent;
        }
    }

    public int ILSIndex
    {
        get
        {
            return ilsIndex;
        }
    }

    public RW_ILS CurrentILS
    {
        get
        {
            // An empty list gives null, which Update uses to decide whether ILS guidance is
            // available.
            if (ILSs.Count > 0)
            {
                return ILSs[ilsIndex];
            }
            return null;
        }
    }

    private void Awake()
    {
        instance = this;
        NavigationState.IsAirport = false;
        NavigationState.VAngle = 0f;
        NavigationState.HAngle = 0f;
        NavigationState.Orientation = Vector3.zero;
        NavigationState.Ident = string.Empty;
        NavigationState.Description = string.Empty;
        NavigationState.Position = Vector3.zero;
        NavigationState.Distance = 0f;
        NavigationState.Heading = 0f;
    }

    protected override void UpdateEvery()
    {
        // Only enabled tags are picked up; a tag disabled later stays in the list.
        foreach (TargetTag targetTag in TargetTag.AllTargetTags)
        {
            if (targetTag.enabled && !TargetTags.Contains(targetTag))
                TargetTags.Add(targetTag);
        }

        // Destroyed tags are collected here and removed after the loop, so the index walk over
        // TargetTags is not disturbed.
        List<TargetTag> targetsToRemove = new List<TargetTag>();
        for (int i = 0; i < TargetTags.Count; i++)
        {
            TargetTag Target = TargetTags[i];
            if (Target == null)
            {
                targetsToRemove.Add(Target);
            }
            else if (!Target.IsWaypoint)
            {
                float distance = (StateManager.ActiveStateManager.AircraftPosition - Target.transform.position).magnitude;
                // Once the aircraft is within the tag's own Distance, the tag becomes a waypoint
                // and NextTargetTag can select it. Tags already marked as waypoints skip this
                // check.
                if (distance < Target.Distance)
                {
                    Target.SetIsWaypoint();
                }
            }

            // A destroyed tag still in the list is skipped; the removal pass below drops it.
            if (Target != null && CurrentTargetTag == null && Target.Name == currentIdent)
                SetTargetTag(Target);
        }

        for (int i = 0; i < targetsToRemove.Count; i++)
        {
            TargetTags.Remove(targetsToRemove[i]);
        }

        // No target is set but an ident is: look for a waypoint with that Ident, otherwise drop
        // the ident so the state below resets. SetWaypoint calls UpdateEvery again, but
        // currentWaypoint is set by then, so this branch does not repeat.
        if (currentWaypoint == null && CurrentTargetTag == null && !string.IsNullOrEmpty(currentIdent))
        {
            RW_Waypoint wp = RW_WorldManager.instance.Waypoints.FirstOrDefault(a => a.Ident == currentIdent);
            if (wp != null)
            {
                SetWaypoint(wp);
            }
            else
            {
                currentIdent = string.Empty;
            }
        }

        if (GUITargetMarks.instance != null)
            GUITargetMarks.instance.SearchTargets();

        if (CurrentTargetTag == null) //in this case is a Waypoint
        {
            if (currentWaypoint != null)
            {
                NavigationState.Ident = currentWaypoint.Ident;
                NavigationState.IsAirport = currentWaypoint.isAirport;
                NavigationState.VAngle = 0f;
                NavigationState.HAngle = 0f;
                NavigationState.Orientation = Vector3.zero;
                // Airports show only their ident; other waypoints show the type label from
                // RW_Waypoint.Description above the ident.
                if (currentWaypoint.isAirport)
                    NavigationState.Description = currentWaypoint.Ident;
                else
                    NavigationState.Description = currentWaypoint.Description + "\n" + currentWaypoint.Ident;
                NavigationState.Position = RW_WorldManager.instance.WorldPositionFromCoords(currentWaypoint.Latitude, currentWaypoint.Longitude);

                // The coordinate is built with longitude first. The result of subtracting the
                // waypoint from it, times 1000, becomes Distance.
                RW_Coordinate CurrentCoordinate = new RW_Coordinate(RW_WorldManager.instance.CurrentLongitude, RW_WorldManager.instance.CurrentLatitude);
                NavigationState.Distance = (CurrentCoordinate - currentWaypoint) * 1000;
                NavigationState.Heading = RW_Coordinate.TargetHeading(CurrentCoordinate, currentWaypoint);
            }
            else
            {
                // With no target, every field goes back to the same empty values Awake sets.
                NavigationState.IsAirport = false;
                NavigationState.VAngle = 0f;
                NavigationState.HAngle = 0f;
                NavigationState.Orientation = Vector3.zero;
                NavigationState.Ident = string.Empty;
                NavigationState.Description = string.Empty;
                NavigationState.Position = Vector3.zero;
                NavigationState.Distance = 0f;
                NavigationState.Heading = 0f;
            }
        }
    }

    private void Update()
    {
        // Tag targets are refreshed here every frame from scene transforms; waypoint targets are
        // filled only in UpdateEvery.
        if (CurrentTargetTag != null)
        {
            NavigationState.Description = NavigationState.Ident = CurrentTargetTag.Name;
            NavigationState.Position = CurrentTargetTag.transform.position;
            NavigationState.Orientation = CurrentTargetTag.transform.eulerAngles;
            // This is a straight-line distance in scene units, unlike the geographic distance used
            // for waypoints.
            NavigationState.Distance = Vector3.Distance(StateManager.ActiveStateManager.AircraftPosition, NavigationState.Position);

            Vector3 AircraftPos = StateManager.ActiveStateManager.AircraftPosition;
            float deltaX = NavigationState.Position.x - AircraftPos.x;
            float deltaZ = NavigationState.Position.z - AircraftPos.z;
            // Bearing in degrees from +Z toward +X, within -180..180; a target 100 along +X and 0
            // along Z gives Atan2(100, 0) = 90.
            NavigationState.Heading = Mathf.Atan2(deltaX, deltaZ) * Mathf.Rad2Deg;

            NavigationState.isILSAvailable = CurrentILS != null;
            if (NavigationState.isILSAvailable)
            {
                // Places the helper transform on the selected ILS and lets Calculate write into
                // NavigationState by reference. These offsets match the defaults of
                // RW_ReferencePoint.CreateLinkedToILS.
                if (AccurateILSCalculator != null)
                {
                    NavigationState.Description = string.Format("Runway {0}\n{1}", CurrentILS.runwayIdent, currentIdent);
                    // correct target tag is ILS + 10 meters height
                    AccurateILSCalculator.transform.position = CurrentILS.transform.position + Vector3.up * 10f;
                    // axis correction
                    AccurateILSCalculator.transform.eulerAngles = CurrentILS.transform.eulerAngles - Vector3.right * 5f + Vector3.up * 180f;
                    // Orientation comes from the ILS itself, not from the offset helper transform.
                    NavigationState.Orientation = CurrentILS.transform.eulerAngles;

                    AccurateILSCalculator.Calculate(ref NavigationState);
                }
                else
                {
                    // toILSFlat is toILS flattened to the runway height, so the angle between them
                    // is the glide elevation.
                    Vector3 toILS = CurrentILS.transform.position - StateManager.ActiveStateManager.AircraftPosition;
                    Vector3 toILSFlat = CurrentILS.transform.position - new Vector3(StateManager.ActiveStateManager.AircraftPosition.x, CurrentILS.transform.position.y, StateManager.ActiveStateManager.AircraftPosition.z);
                    // Vector3.Angle is unsigned, so VAngle stays within 0..90 whether the aircraft
                    // is above or below the ILS. For example, 300 units of height over 3000
                    // horizontally gives about 5.7.
                    NavigationState.VAngle = Vector3.Angle(toILS, toILSFlat);

                    // Signed gap from the bearing to the ILS to the ILS yaw, wrapped to -180..180;
                    // a bearing of 95 and a yaw of 90 give DeltaAngle(95, 90) = -5.
                    NavigationState.HAngle = Mathf.DeltaAngle(Mathf.Atan2(toILS.x, toILS.z) * Mathf.Rad2Deg, CurrentILS.transform.eulerAngles.y);
                }
            }
        }
    }

    /// <summary>
    /// A null argument only clears currentWaypoint and leaves the tag and currentIdent as they
    /// were.
    /// </summary>
    public void SetWaypoint(RW_Waypoint Waypoint)
    {
        currentWaypoint = Waypoint;
        if (currentWaypoint != null)
        {
            // Airports are keyed by Ident and other waypoints by uid; SetTarget(string) searches
            // both.
            if (Waypoint.isAirport) //Airport
                currentIdent = currentWaypoint.Ident;
            else
                currentIdent = currentWaypoint.uid;

            // A tag whose Name equals the waypoint's Ident takes over the selection, and
            // SetTargetTag then clears currentWaypoint. Otherwise any previous tag and its ILS
            // list are dropped.
            bool targetTagFound = false;
            for (int i = 0; i < TargetTags.Count; i++)
            {
                if (currentWaypoint.Ident == TargetTags[i].Name)
                {
                    SetTargetTag(TargetTags[i]);
                    targetTagFound = true;
                    break;
                }
            }

            if (!targetTagFound)
            {
                currentTargetTag = null;
                ILSs = new List<RW_ILS>();
            }
            // Refreshes NavigationState at once instead of waiting for the next periodic update.
            UpdateEvery();
        }
    }

    public void NextTargetTag()
    {
        // NextILS returns false after wrapping its index to 0, and that is the signal to move on
        // to another tag.
        if (NextILS())
            return;

        if (TargetTags.Count > 0)
        {
            //parte dalla prima radio disponibile che non sia già quella che abbiamo già selezionato
            int targetTagIndex = 0;
            // If the current tag is not in the list, the loop ends with the index at Count.
            // Neither branch below then applies, and only the wrap-around scan from 0 can find a
            // tag.
            for (targetTagIndex = 0; targetTagIndex < TargetTags.Count; targetTagIndex++)
            {
                if (TargetTags[targetTagIndex] == CurrentTargetTag)
                    break;
            }

            // With three tags and the current one at index 1, the scan starts at 2; with the
            // current one at 2, it starts at 0.
            if (targetTagIndex == TargetTags.Count - 1) //se è l'ultima della selezione riparte dalla prima
                targetTagIndex = 0;
            else if (targetTagIndex < TargetTags.Count - 1) //se no va al prossimo
                targetTagIndex++;

            for (int i = targetTagIndex; i < TargetTags.Count; i++)
            {
                if (TargetTags[i].IsWaypoint)
                {
                    SetTargetTag(TargetTags[i]);
                    return;
                }
            }
            // With only one waypoint tag, this scan can select the current tag again.
            for (int i = 0; i < TargetTags.Count; i++)
            {
                if (TargetTags[i].IsWaypoint)
                {
                    SetTargetTag(TargetTags[i]);
                    return;
                }
            }
        }
        // With no waypoint tag at all, the tag selection is cleared and currentIdent keeps its
        // value.
        SetTargetTag(null);
    }

    public void SetTarget(RW_NavigationTarget target)
    {
        if (target.Waypoint != null)
        {
            SetWaypoint(target.Waypoint);
        }
        else
        {
            SetTarget(target.Ident);
            // Applied after SetTarget because selecting a tag resets ilsIndex to 0.
            ilsIndex = target.ILSIndex;
        }
    }

    public void SetTarget(string ObjectID)
    {
        // A matching tag wins only when its ident differs from the current one; otherwise the
        // waypoint search below runs.
        TargetTag newTarget = TargetTags.FirstOrDefault(a => a.Name == ObjectID);
        // if No TargetTag, search target on Waypoints
        if (newTarget != null && currentIdent != ObjectID)
        {
            SetTargetTag(newTarget);
        }
        else
        {
            // Waypoints are searched by Ident first, then by uid, then among airports through
            // RW_Main.getAirport.
            RW_Waypoint newTargetWP = null;
            if (RW_WorldManager.instance != null && RW_WorldManager.instance.Waypoints != null)
                newTargetWP = RW_WorldManager.instance.Waypoints.FirstOrDefault(a => a.Ident == ObjectID);

            // if none, search also by UID
            if (newTargetWP == null)
            {
                if (RW_WorldManager.instance != null && RW_WorldManager.instance.Waypoints != null)
                    newTargetWP = RW_WorldManager.instance.Waypoints.FirstOrDefault(a => a.uid == ObjectID);
            }

            // if none, search all Airport
            if (newTargetWP == null)
            {
                newTargetWP = RW_Main.getAirport(ObjectID);
            }

            // Nothing changes when the ident is already current. If every search failed,
            // SetWaypoint receives null and only currentWaypoint is cleared.
            if (currentIdent != ObjectID)
            {
                SetWaypoint(newTargetWP);
            }
        }
    }

    /// <summary>
    /// Returns true only when it advanced. An empty list returns false and keeps the index; at the
    /// last entry the index resets to 0 and the result is false.
    /// </summary>
    public bool NextILS()
    {
        if (ILSs.Count > 0)
        {
            if (ILSIndex < ILSs.Count - 1)
            {
                ilsIndex++;
                return true;
            }
            else
            {
                ilsIndex = 0;
            }
        }
        return false;
    }

    /// <summary>
    /// For a non-null tag the ILS list is rebuilt from its RW_ILS children ordered by runwayOrder,
    /// and ilsIndex is reset only when at least one exists. A null tag leaves currentIdent
    /// untouched.
    /// </summary>
    public void SetTargetTag(TargetTag Target)
    {
        currentTargetTag = Target;
        currentWaypoint = null;
        ILSs = new List<RW_ILS>();
        if (Target != null)
        {
            currentIdent = Target.Name;
            ILSs = Target.GetComponentsInChildren<RW_ILS>().OrderBy(a => a.runwayOrder).ToList();
            if (ILSs.Count > 0)
                ilsIndex = 0;
        }
    }
}

/// <summary>
/// Carries a selection for SetTarget(RW_NavigationTarget): the Waypoint when set, otherwise an
/// ident with the ILS runway index to restore.
/// </summary>
public class RW_NavigationTarget
{
    public string uid;
    public string Ident;
    public int ILSIndex;
    public RW_Waypoint Waypoint;

    public RW_NavigationTarget(string ident, int ilsIndex)
    {
        // For ident-only targets the uid is the ident as well.
        uid = Ident = ident;
        ILSIndex = ilsIndex;
        Waypoint = null;
    }

    public RW_NavigationTarget(RW_Waypoint wp)
    {
        Ident = wp.Ident;
        ILSIndex = 0;
        Waypoint = wp;
        uid = wp.uid;
    }
}
