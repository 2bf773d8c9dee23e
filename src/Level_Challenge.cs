/*
 * Base for scored challenge levels: the aircraft model and the weather are both taken from the
 * selected play box, and after the base setup the active aircraft gets NoLoop set. Airport names
 * the airfield that subclasses target.
 */
using UnityEngine;

public class Level_Challenge : Level_Replay
{
    public string Airport = "ARP1";

    public override string AircraftModel
    {
        get
        {
            return Master.SelectedPlayBox.aircraft;
        }
    }

    protected override void LoadWeatherSet()
    {
        RW_WeatherSet.instance.LoadWeather(Master.SelectedPlayBox.weather, true);
    }

    protected override void Awake()
    {
        base.Awake();
        ActiveAircraft.NoLoop = true;
    }
}
