/*
 * Switches between four menu panels with a rotation animation. ChangePanel resets the outgoing
 * panel to zero rotation, turns the incoming one to Euler(-90, -90, 0) and activates it. Update
 * then turns both by speed degrees per second until the old panel reaches 90 on both axes and is
 * hidden. Start must run before the first Update, which reads currentPanel without a null check.
 */
using UnityEngine;

public class MenuRotator : MonoBehaviour {
    public enum Panels { Main, Options, Credits, PlaySettings };
    private GameObject prevPanel;
    private GameObject currentPanel;

    public GameObject MainMenuPanel;
    public GameObject OptionsPanel;
    public GameObject CreditsPanel;
    public GameObject PlaySettingsPanel;

    //Attribute properites.
    public float speed;
    public Vector3 test1 = Vector3.zero;
    public Vector3 test2 = Vector3.zero;

    void Start()
    {
        currentPanel = MainMenuPanel;
    }
    
    /// <summary>
    /// Takes an int so a UI button event can pass the panel; it is cast straight to Panels: 0 Main,
    /// 1 Options, 2 Credits, 3 PlaySettings.
    /// </summary>
    public void ChangePanel(int n)
    {
        ChangePanel((Panels)n);
    }

    public void ChangePanel(Panels panel)
    {
        prevPanel = currentPanel;
        prevPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
        switch (panel)
        {
            case Panels.Main:
                currentPanel = MainMenuPanel;
                break;
            case Panels.Credits:
                currentPanel = CreditsPanel;
                break;
            case Panels.Options:
                currentPanel = OptionsPanel;
                break;
            case Panels.PlaySettings:
                currentPanel = PlaySettingsPanel;
                break;
        }

        Debug.Log(currentPanel);
        currentPanel.transform.localRotation = Quaternion.Euler(new Vector3(-90, -90, 0));
        currentPanel.SetActive(true);
    }


    void Update()
    {
        Vector3 currentRot = currentPanel.transform.rotation.eulerAngles;
        float x = currentRot.x;
        float y = currentRot.y;
        // Degrees per frame, e.g. speed 90 at 0.02 s per frame gives 1.8.
        float step = Time.deltaTime * speed;
        // An axis moves only while it reads in the upper half of the eulerAngles range, so it
        // climbs toward 360, wraps to a small angle and then stays.
        if (x < 0 || x >= 180)
            x += step;
        if (y < 0 || y >= 180)
            y += step;
        currentPanel.transform.localRotation = Quaternion.Euler(new Vector3(x, y, 0));
        
        if (prevPanel != null)
        {
            Vector3 prevRot = prevPanel.transform.rotation.eulerAngles;
            float u = prevRot.x;
            float v = prevRot.y;
            if (u < 90)
                u += step;
            if (v < 90)
                v += step;
            prevPanel.transform.localRotation = Quaternion.Euler(new Vector3(u, v, 0));
            if (u >= 90 && v >= 90) {
                prevPanel.SetActive(false);
            }
        }
    }
}
