/// <summary>
/// Holds a challenger's placement: a start-fling flag, position and direction angles, distance and
/// altitude. The field defaults are -1, except distance at 6000, and the constructor overwrites all
/// five.
/// </summary>
public class ChallengerRelativePosition
{
    public bool startFling = false;
    public float positionAngle = -1;
    public float directionAngle = -1f;
    public float altitude = -1f;
    public float distance = 6000f;


    public ChallengerRelativePosition(bool _startFling, float _positionAngle, float _distance, float _directionAngle, float _altitude)
    {
        startFling = _startFling;
        positionAngle = _positionAngle;
        distance = _distance;
        directionAngle = _directionAngle;
        altitude = _altitude;
    }
}
