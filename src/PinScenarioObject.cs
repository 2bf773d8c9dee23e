/*
 * Scenario pin with three visuals: GoNormal, GoMini and GoSelected. When selected it shows
 * GoSelected together with the title and description. When not selected and zoomed in past
 * ZoomDetailLimit, it shows GoNormal with the labels; otherwise it shows only GoMini. Awake hides
 * everything except GoSelected, Start applies the layout for the current state, and Update
 * reapplies the unselected layout every frame.
 */
using UnityEngine;

public class PinScenarioObject : PinSelectable
{
    public GameObject GoMini;

    /// <summary>
    /// base.Awake calls the virtual Update, which already toggles the visuals. The hiding that
    /// follows overrides that first pass, so the real layout is applied in Start.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GoNormal.SetActive(false);

        if (Title != null)
            Title.SetActive(false);
        if (Description != null)
            Description.SetActive(false);

        GoMini.SetActive(false);
    }

    /// <summary>
    /// GoNormal, GoMini and GoSelected are used without null checks, so all three must be assigned,
    /// as must MapPin.
    /// </summary>
    protected override void Start()
    {
        GoNormal.transform.localEulerAngles = new Vector3(0, 0, -MapPin.Angle);
        GoMini.transform.localEulerAngles = new Vector3(0, 0, -MapPin.Angle);
        GoSelected.transform.localEulerAngles = new Vector3(0, 0, -MapPin.Angle);

        string shortDescription = MapPin.Description;

        // Descriptions over 20 characters are cut to 18 plus "..", so 20 in total; shortDescription is not used
        // afterwards.
        if (!string.IsNullOrEmpty(shortDescription) && shortDescription.Length > 20)
            shortDescription = shortDescription.Substring(0, 18) + "..";

        if (!Selected)
        {
            if (zoomDetailed)
            {
                GoNormal.SetActive(true);
                if (Title != null)
                    Title.SetActive(true);
                if (Description != null)
                    Description.SetActive(true);

                GoMini.SetActive(false);
            }
            else
            {
                GoNormal.SetActive(false);

                if (Title != null)
                    Title.SetActive(false);
                if (Description != null)
                    Description.SetActive(false);

                GoMini.SetActive(true);
            }
        }
        else
        {
            GoSelected.SetActive(true);
            GoNormal.SetActive(false);
            GoMini.SetActive(false);

            if (Title != null)
                Title.SetActive(true);
            if (Description != null)
                Description.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike the base setter, this one does not check GoSelected or GoNormal for null, and it also
    /// switches GoMini and the labels.
    /// </summary>
    public override bool Selected {
        get
        {
            return base.Selected;
        }
        set
        {
            selected = value;

            if (selected)
            {
                GoSelected.SetActive(true);
                GoNormal.SetActive(false);
                GoMini.SetActive(false);

                if (Title != null)
                    Title.SetActive(true);
                if (Description != null)
                    Description.SetActive(true);
            }
            else
            {
                GoSelected.SetActive(false);

                if (zoomDetailed)
                {
                    GoNormal.SetActive(true);
                    if (Title != null)
                        Title.SetActive(true);
                    if (Description != null)
                        Description.SetActive(true);

                    GoMini.SetActive(false);
                }
                else
                {
                    GoNormal.SetActive(false);

                    if (Title != null)
                        Title.SetActive(false);
                    if (Description != null)
                        Description.SetActive(false);

                    GoMini.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Only the unselected layout is refreshed here; while selected, the visuals stay as the
    /// Selected setter left them.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (!Selected)
        {
            if (zoomDetailed)
            {
                GoNormal.SetActive(true);
                if (Title != null)
                    Title.SetActive(true);
                if (Description != null)
                    Description.SetActive(true);

                GoMini.SetActive(false);
            }
            else
            {
                GoNormal.SetActive(false);

                if (Title != null)
                    Title.SetActive(false);
                if (Description != null)
                    Description.SetActive(false);

                GoMini.SetActive(true);
            }
        }
    }
}
