/*
 * Sets up an in-flight refuelling challenge. The refuelling target is moved to the level's refuel
 * position and one refuel step is added. Fuel is forced to a fixed amount a second after start,
 * and the elapsed level time is saved as the score on a win.
 */
using UnityEngine;

public class Level_RefuelChallenge : Level_Challenge
{
    public GameObject WR;

    protected override void Awake()
    {
        base.Awake();

        WR.transform.position = new Vector3(RefuelPosition.x, RefuelPosition.y, RefuelPosition.z);

        LevelStep Refuel = new LevelStep_Refuel();
        Refuel.TargetName = "WR";
        Refuel.TargetGO = WR;
        Refuel.AltLimit = 0.0F;
        Refuel.Distance = 2500.0F;
        Refuel.MessageBriefing = Localization.Get("msg_inflightrefuel");
        Refuel.Message = TextMessageEntity.CreateLocalized("msg_inflightrefueldesc");
        Refuel.AudioClipName = "flynextwaypoint";
        Steps.Add(Refuel);
    }

    protected override void Start()
    {
        base.Start();

        // Workaround to have the fuel gauge refresh its value

        Invoke("set", 1.0F);
    }

    /// <summary>
    /// Invoked by name from Start, so renaming it breaks that call. The state manager receives the
    /// fraction FuelLeft / InitialFuel; for example, 3300 of 6600 gives 0.5.
    /// </summary>
    private void set()
    {
        Level.ActiveLevel.ActiveAircraft.FuelLeft = 3300.0F;
        StateManager.ActiveStateManager.FuelLeft = ActiveAircraft.FuelLeft / ActiveAircraft.InitialFuel;

        foreach (GUIFuel Fuel in Gui.GetComponentsInChildren<GUIFuel>())
        {
            Fuel.UpdateImmediate();
        }
    }

    public override void Win()
    {
        Master.SelectedPlayBox.SaveScore(LevelTime);

        base.Win();
    }
}
