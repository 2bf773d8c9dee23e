/*
 * Sets up a carrier approach (fly to the carrier, land on it, then free flight) and places the
 * aircraft on final approach instead of leaving it at its default start. The carrier's trajectory
 * controller is started by hand so its transform can be read. The start point is 5000 units behind
 * the carrier and 800 to its right, 400 units above whatever ground layer 15 returns under that
 * point. The aircraft then faces the carrier's heading minus 9 degrees.
 */
using UnityEngine;

public class Level_CarrierFinal : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo flyToStep = new LevelStep_FlyTo();
        flyToStep.TargetGO = GameObject.Find("Carrier");
        flyToStep.TargetName = "CAR";
        flyToStep.MessageBriefing = Localization.Get("msg_flytocarrier");
        flyToStep.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
        flyToStep.Distance = 3000f;
        flyToStep.AudioClipName = "flycarrier";
        Steps.Add(flyToStep);

        LevelStep_LandingCarrier landingCarrierStep = new LevelStep_LandingCarrier();
        landingCarrierStep.TargetGO = GameObject.Find("Carrier");
        landingCarrierStep.TargetName = "CAR";
        landingCarrierStep.MessageBriefing = Localization.Get("msg_landoncarrier");
        landingCarrierStep.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        landingCarrierStep.AudioClipName = "landcarrier";
        Steps.Add(landingCarrierStep);

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);

        // Start is called directly, before the carrier's position and orientation are read for the
        // start point below.
        ActiveCarrier.GetComponent<TrajectoryControllerSimple>().Start();
        // Worked example: carrier at the origin facing +Z with right along +X gives a start of
        // (800, y, -5000).
        Vector3 start = ActiveCarrier.transform.position - ActiveCarrier.transform.forward * 5000 + ActiveCarrier.transform.right * 800;
        StartX = start.x;
        StartY = 400;
        StartZ = start.z;


        // Casts straight down from height 10000 over the start point for up to 20000 units, only
        // against layer 15. If nothing is hit, StartY stays at an absolute 400. A hit at y = 12
        // makes it 412.
        Ray ray = new Ray(new Vector3(StartX, 10000, StartZ), Vector3.down);
        RaycastHit hit;
        int layerMask = 1 << 15;
        if (Physics.Raycast(ray, out hit, 20000, layerMask))
        {
            StartY += hit.point.y;
        }

        ActiveAircraft.SetPosition(new Vector3(StartX, StartY, StartZ));
        // The yaw is taken from the carrier's current heading, offset by 9 degrees; pitch and roll
        // are zeroed.
        ActiveAircraft.transform.eulerAngles = new Vector3(0, ActiveCarrier.transform.eulerAngles.y - 9f, 0);
        // Putting the rigidbody to sleep and then waking it again makes it take up simulation from
        // the new position and rotation.
        Level.ActiveLevel.ActiveAircraft.GetComponent<Rigidbody>().Sleep();
        Level.ActiveLevel.ActiveAircraft.GetComponent<Rigidbody>().WakeUp();
    }
}
