using System;
using UnityEngine;

/// <summary>
/// A map marker with coordinates, zoom range, display data and a forced visibility mode.
/// </summary>
public class MapPin : RW_Coordinate {

    /// <summary>
    /// The city ID prefix.
    /// Prefixed city ID's will be checked and corrected
    /// </summary>
    public static string CITY_ID_PREFIX = "CITY__";

    /// <summary>
    /// Different force types for pins.
    /// </summary>
    public enum ForceType {
        /// <summary>
        /// None is the default set on each field, so pins use normal visibility unless set
        /// otherwise.
        /// </summary>
        None,
        DontMatchColliding,
        ShowAlways,
        ForceHide
    }

    /// <summary>
    /// The Id of this instance.
    /// </summary>
    public string Id;

    /// <summary>
    /// If this instance has an angle to place.
    /// </summary>
    public float Angle;

    /// <summary>
    /// The minimum zoom requirement.
    /// </summary>
    public float ZoomFrom;

    /// <summary>
    /// The maximum zoom requirement.
    /// </summary>
    public float ZoomTo;

    /// <summary>
    /// The title of the Waypoint instance.
    /// </summary>
    public string Title;

    /// <summary>
    /// The description of the Waypoint instance.
    /// </summary>
    public string Description;

    /// <summary>
    /// The name of the pin resource folder.
    /// </summary>
    public string ResourceName;

    /// <summary>
    /// The size of the Waypoint instance.
    /// </summary>
    public float AreaSize;

    /// <summary>
    /// The level of the Waypoint instance.
    /// </summary>
    public int Level;

    /// <summary>
    /// If the Waypoint instance should be shown or hidden.
    /// </summary>
    public ForceType Force = ForceType.None;

    // World position on the map, set when the pin is placed.
    public Vector3 Position;

    /// <summary>
    /// The count if this instance repeats.
    /// </summary>
    public int Count;

    /// <summary>
    /// The instance's pin instance.
    /// </summary>
    public GameObject PinGameObject; // Instance

    /// <summary>
    /// The instance's Waypoint instance.
    /// </summary>
    public RW_Waypoint Waypoint; // Really Simple Waypoint Pin

    /// <summary>
    /// Every field is assigned from a parameter except AreaSize, which always starts at 0.
    /// </summary>
    public MapPin(string Id, float Latitude, float Longitude, float Angle, float ZoomFrom, float ZoomTo, string Title, string Description, string ResourceName, int Level, ForceType Force, int Count, RW_Waypoint Waypoint) {
        // Initialize the strings first
        this.Id = string.Empty;
        this.Title = string.Empty;
        this.Description = string.Empty;
        this.ResourceName = string.Empty;
        this.Position = Vector3.zero;

        // Setup Id and Coordinates
        this.Id = Id;
        this.Latitude = Latitude;
        this.Longitude = Longitude;

        // Everything else
        this.Angle = Angle;
        this.ZoomFrom = ZoomFrom;
        this.ZoomTo = ZoomTo;
        this.Title = Title;
        this.Description = Description;
        this.ResourceName = ResourceName;
        this.Level = Level;
        this.Force = Force;
        this.Count = Count;
        this.AreaSize = 0;

        this.Waypoint = Waypoint;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="MapPin"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="MapPin"/>.</returns>
    public override string ToString() {
        // The placeholders are swapped so Id prints before the coordinate.
        return string.Format("[MapPin:{1} Coordinate={0}]", Coordinate, Id);
    }
}
