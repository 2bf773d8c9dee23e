/*
 * Holds a navigation point: a coordinate with an ident, a type code and a uid. It writes and reads
 * the text form "lat;lon;type;ident" and maps the type code to an icon group and a label.
 */
using System;
using UnityEngine;

[Serializable()]
public class RW_Waypoint : RW_Coordinate {
    public string Ident;
    public string Type;
    public string uid;

    public RW_Waypoint()
    {
    }

    public RW_Waypoint(string uid, string Ident, string Type, RW_Coordinate Coordinate)
    {
        this.Latitude = Coordinate.Latitude;
        this.Longitude = Coordinate.Longitude;
        this.Type = Type;
        this.Ident = Ident;
        this.uid = uid;
    }

    public override string ToString()
    {
        // The uid is not written, so Parse rebuilds it from the other fields; numbers use
        // Master.SysCulture, as Parse does.
        return string.Format(Master.SysCulture, "{0};{1};{2};{3}\n", this.Latitude, this.Longitude, this.Type, this.Ident);
    }
    
    /// <summary>
    /// Needs at least four ';'-separated fields; extra fields are ignored.
    /// </summary>
    public static RW_Waypoint Parse(string Value)
    {
        RW_Waypoint waypoint = new RW_Waypoint();

        string[] tokens = Value.Split(';');
        // A missing field and a number that does not parse both throw inside this try.
        try
        {
            waypoint.Latitude = float.Parse(tokens[0], Master.SysCulture);
            waypoint.Longitude = float.Parse(tokens[1], Master.SysCulture);
            waypoint.Type = tokens[2];
            waypoint.Ident = tokens[3];
            // The uid joins WP, type, ident, longitude, X and latitude, so points with the same
            // ident but another type or position get different uids.
            waypoint.uid = "WP" + waypoint.Type + waypoint.Ident + waypoint.Longitude + "X" + waypoint.Latitude;
        }
        catch
        {
            // A row that does not parse gives no waypoint.
            Debug.LogWarning("value:" + Value);
            waypoint = null;
        }
        return waypoint;
    }

    public bool isAirport
    {
        get
        {
            // Exact, case-sensitive match on "X"; SetWaypoint uses it to key airports by Ident.
            return this.Type == "X";
        }
    }

    /// <summary>
    /// Groups type codes into icon ids: 1 for fixes and reporting points, 2 for waypoint kinds, 4
    /// for VORTAC and VOR/TACAN, 5 for VOR variants, 6 for NDB variants, 7 for TACAN, 8 for
    /// airports. No code gives 3, and any other code gives 999.
    /// </summary>
    public int IconId
    {
        get
        {
            if (Type == "L")//COORDN-FIX
                return 1;
            if (Type == "B")//AWY-INTXN
                return 1;
            if (Type == "1")//REP-PT
                return 1;
            if (Type == "6")//MIL REP-PT
                return 1;
            if (Type == "9")//NRS WAYPOINT
                return 1;
            if (Type == "D")//GPS-WP
                return 2;
            if (Type == "2")//RNAV-WP
                return 2;
            if (Type == "7")//VFR-WP
                return 2;
            if (Type == "8")//WAYPOINT
                return 2;
            if (Type == "C")//MIL WAYPOINT
                return 2;
            if (Type == "A")//VORTAC
                return 4;
            if (Type == "J")//VOR/TACAN
                return 4;
            if (Type == "E")//VOR
                return 5;
            if (Type == "I")//VOT
                return 5;
            if (Type == "M")//TVOR
                return 5;
            if (Type == "O")//TVOR/DME
                return 5;
            if (Type == "5")//VOR/DME
                return 5;
            if (Type == "4")//NDB
                return 6;
            if (Type == "Q")//UHF/NDB
                return 6;
            if (Type == "G")//NDB/DME
                return 6;
            if (Type == "F")//TACAN
                return 7;
            if (Type == "X")//AIRPORT
                return 8;//importante che sia diverso da zero
            return 999;
        }
    }

    /// <summary>
    /// Covers the same codes as IconId and writes the labels with hyphens instead of spaces; any
    /// other code gives "-".
    /// </summary>
    public string Description
    {
        get
        {
            if (Type == "L")//COORDN-FIX
                return "COORDN-FIX";
            if (Type == "B")//AWY-INTXN
                return "AWY-INTXN";
            if (Type == "1")//REP-PT
                return "REP-PT";
            if (Type == "6")//MIL REP-PT
                return "MIL-REP-PT";
            if (Type == "9")//NRS WAYPOINT
                return "NRS-WAYPOINT";
            if (Type == "D")//GPS-WP
                return "GPS-WP";
            if (Type == "2")//RNAV-WP
                return "RNAV-WP";
            if (Type == "7")//VFR-WP
                return "VFR-WP";
            if (Type == "8")//WAYPOINT
                return "WAYPOINT";
            if (Type == "C")//MIL WAYPOINT
                return "MIL-WAYPOINT";
            if (Type == "A")//VORTAC
                return "VORTAC";
            if (Type == "J")//VOR/TACAN
                return "VOR/TACAN";
            if (Type == "E")//VOR
                return "VOR";
            if (Type == "I")//VOT
                return "VOT";
            if (Type == "M")//TVOR
                return "TVOR";
            if (Type == "O")//TVOR/DME
                return "TVOR/DME";
            if (Type == "5")//VOR/DME
                return "VOR/DME";
            if (Type == "4")//NDB
                return "NDB";
            if (Type == "Q")//UHF/NDB
                return "UHF/NDB";
            if (Type == "G")//NDB/DME
                return "NDB/DME";
            if (Type == "F")//TACAN
                return "TACAN";
            if (Type == "X")//AIRPORT
                return "AIRPORT";

            return "-";
        }
    }
}
