/*
 * Holds one airport's identity, coordinates, type text, heading and offset together with its
 * runway and building lists. The constructor starts the strings empty, BaseType at "0", Offset at
 * the origin and both lists empty rather than null.
 */
using Helpers;
using System.Collections.Generic;
using UnityEngine;

public partial class World_airport
{
    public int id;

    public string Ident;
    public string Name;
    public float Latitude;
    public float Longitude;

    public string Continent;
    public string Country;
    public string City;

    public string BaseType;
    
    public float Heading;
    public Vector3 Offset;

    public List<World_runway> Runways;
    public List<World_building> Buildings;


    public World_airport()
    {
        Ident = string.Empty;
        Name = string.Empty;
        Continent = string.Empty;
        Country = string.Empty;
        City = string.Empty;
        BaseType = "0";
        Offset = Vector3.zero;

        Runways = new List<World_runway>();
        Buildings = new List<World_building>();

    }


}
