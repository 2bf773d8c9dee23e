/*
 * Career view that steps back or opens Meteo.
 */
using UnityEngine;

public class MenuViewCareer : MenuView
{
    public void Home()
    {
        MenuMaster.instance.Back();
    }

    public void Meteo()
    {
        MenuMaster.instance.LoadView("Meteo");
    }
}
