/*
 * Lets the player pick a ping type by pressing on the minimap and dragging. OnInput is fed by the
 * character input listener registered in Add; it starts a ping gesture inside the ping context and
 * records where it began. Tick then measures the drag from that point every frame and, once the
 * drag is long enough, highlights DANGER, MOVE_HERE or GOING_HERE by drag direction. Both the
 * minimap view and the ping button set must be added before input arrives, because OnInput and
 * Tick use them without checks.
 */
using Simulation;
using Svelto.Ticker;
using UnityEngine;
using Fabric;
using Svelto.ES.Legacy;

sealed class MiniMapPingEngine : IDependencyInjectable, IEngine, ITickable
{
    void IDependencyInjectable.OnDependenciesInjected()
    {
    }

    public System.Type[] AcceptedComponents()
    {
        return new System.Type[]
        {
            typeof(IMiniMapViewComponent),
            typeof(PingButtonSet),
            typeof(CharacterInputComponent3)
        };
    }

    /// <summary>
    /// Input components are subscribed rather than stored; Remove unsubscribes the same handler.
    /// </summary>
    public void Add(IComponent obj)
    {
        if (obj is CharacterInputComponent3)
        {
            (obj as CharacterInputComponent3).AddCharacterInputListener(OnInput);
        }
        else if (obj is IMiniMapViewComponent)
            miniMapView = obj as IMiniMapViewComponent;
        else if (obj is PingButtonSet)
            pingButtons = obj as PingButtonSet;
    }

    public void Remove(IComponent obj)
    {
        if (obj is CharacterInputComponent3)
        {
            (obj as CharacterInputComponent3).RemoveCharacterInputListener(OnInput);
        }
        else if (obj is IMiniMapViewComponent)
            miniMapView = null;
        else if (obj is PingButtonSet)
            pingButtons = null;
    }

    public void Tick(float deltaSec)
    {
        if (isPinging == true)
        {
            float radianAngle;
            float degreeAngle;
            Vector3 pingDirectionDegreesOnMouseMove;

            Vector2 pixelOffset = miniMapView.GetPixelOffset();
            float scaledHalfMapSize = miniMapView.GetScaledHalfMapSize();
            float unscaledHalfMapSize = miniMapView.GetUnscaledHalfMapSize();

            Vector3 mousePosition = Input.mousePosition;
            // Converts the mouse position to minimap coordinates: x is measured from the right
            // screen edge plus the pixel offset, and y is reduced by the offset.
            // pressPositionOnMap uses the same conversion.
            Vector3 mousePositionOnMiniMap =
                new Vector3(Screen.width - mousePosition.x + pixelOffset.x, mousePosition.y - pixelOffset.y,
                    mousePosition.z);
            pingDirectionDegreesOnMouseMove = mousePositionOnMiniMap - pressPositionOnMap;
            // Flips x back so that a drag to the right on screen has a positive x.
            pingDirectionDegreesOnMouseMove = new Vector3(-pingDirectionDegreesOnMouseMove.x,
                pingDirectionDegreesOnMouseMove.y, pingDirectionDegreesOnMouseMove.z);

            // Vector3.Angle returns degrees from 0 to 180 away from straight up. The sign is then
            // made negative for drags to the right, giving -180..180 with left positive.
            radianAngle = Vector3.Angle(Vector3.up, pingDirectionDegreesOnMouseMove);
            float isPositive = Vector3.Dot(Vector3.right, pingDirectionDegreesOnMouseMove);

            degreeAngle = 1;
            if (isPositive > 0)
            {
                radianAngle = -radianAngle;
            }

            // degreeAngle scales the minimum drag: 2 when the press began outside the map, 1.5
            // inside it.
            if (IsOutsideMap(pressMousePosition))
            {
                degreeAngle = 2;
            }
            else
            {
                degreeAngle = 1.5f;
            }

            // The minimum drag is 16 pixels times the map's scale ratio. Example: a scaled half
            // size of 100, an unscaled half size of 200 and a press inside the map give 16 * 0.5 *
            // 1.5 = 12.
            if (pingDirectionDegreesOnMouseMove.magnitude >
                16 * (scaledHalfMapSize / unscaledHalfMapSize) * degreeAngle)
            {
                // More than 60 degrees to the left selects DANGER, more than 60 to the right
                // selects MOVE_HERE, and within 60 of straight up selects GOING_HERE; exactly ±60
                // changes nothing.
                if (radianAngle > 60)
                {
                    SetPingHighlight(true, PingType.DANGER);
                    SetPingHighlight(false, PingType.MOVE_HERE);
                    SetPingHighlight(false, PingType.GOING_HERE);
                }
                else if (radianAngle < -60)
                {
                    SetPingHighlight(true, PingType.MOVE_HERE);
                    SetPingHighlight(false, PingType.GOING_HERE);
                    SetPingHighlight(false, PingType.DANGER);
                }
                else if (radianAngle < 60 && radianAngle > -60)
                {
                    SetPingHighlight(true, PingType.GOING_HERE);
                    SetPingHighlight(false, PingType.MOVE_HERE);
                    SetPingHighlight(false, PingType.DANGER);
                }
            }
            else
            {
                // A short drag clears every highlight and resets the selection to UNKNOWN.
                SetPingHighlight(false, PingType.MOVE_HERE);
                SetPingHighlight(false, PingType.GOING_HERE);
                SetPingHighlight(false, PingType.DANGER);
                pingButtons.SetSelectedPingType(PingType.UNKNOWN);
            }
        }
    }

    /// <summary>
    /// Reads the fire, ping and ping-move inputs from fixed slots of data.data; any positive one
    /// counts as pressed.
    /// </summary>
    void OnInput(InputCharacterData data)
    {
        float inputFire = data.data[16];
        float inputPing = data.data[17];
        float inputPingMove = data.data[18];

        bool isPingContextActive = miniMapView.GetIsPingContextActive();

        if (isPingContextActive)
        {
            if (inputFire > 0f || inputPing > 0f || inputPingMove > 0f)
            {
                // The press position is recorded only when a gesture starts, so holding the input
                // keeps the original anchor.
                if (isPinging == false)
                {
                    pressMousePosition = Input.mousePosition;

                    Vector2 pixelOffset = miniMapView.GetPixelOffset();
                    pressPositionOnMap = new Vector3(Screen.width - pressMousePosition.x + pixelOffset.x, pressMousePosition.y - pixelOffset.y,
                        pressMousePosition.z);

                    isPinging = true;
                }
            }
            else
            {
                isPinging = false;
            }
        }
        else if (inputFire <= 0f && inputPing <= 0f && inputPingMove <= 0f)
        {
            // Outside the ping context a gesture ends only when all three inputs are released, so
            // dragging out of the context keeps it alive.
            isPinging = false;
        }
    }

    /// <summary>
    /// Only the far edges are tested: an x or y beyond twice the scaled half size is outside, and
    /// negative coordinates count as inside.
    /// </summary>
    bool IsOutsideMap(Vector3 mousePositionOnLookDownRelease)
    {
        Vector2 pixelOffset = miniMapView.GetPixelOffset();
        float scaledHalfMapSize = miniMapView.GetScaledHalfMapSize();

        Vector3 mousePositionOnMiniMap =
            new Vector3(Screen.width - mousePositionOnLookDownRelease.x + pixelOffset.x,
                mousePositionOnLookDownRelease.y - pixelOffset.y,
                mousePositionOnLookDownRelease.z);

        if (mousePositionOnMiniMap.x > scaledHalfMapSize * 2 || mousePositionOnMiniMap.y > scaledHalfMapSize * 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Acts only when buttons of this type are enabled. Changes happen only on a state transition,
    /// so the selection update and the sound occur once per entry into Hover rather than every
    /// tick; removing a highlight leaves the selected type alone.
    /// </summary>
    void SetPingHighlight(bool enableHighlighting, PingType pingType)
    {
        bool areButtonsEnabled = pingButtons.GetButtonsEnabledOfType(pingType);

        if (areButtonsEnabled)
        {
            if (enableHighlighting)
            {
                if (pingButtons.GetStateButtonsOfType(pingType) != UIButtonColor.State.Hover)
                {
                    pingButtons.SetStateButtonsOfType(pingType, UIButtonColor.State.Hover);
                    pingButtons.SetHoverButtonScalerOfType(pingType, true);
                    pingButtons.SetSelectedPingType(pingType);

                    EventManager.Instance.PostEvent(StringResolver.ResolveString(1518504013), EventAction.PlaySound);
                }
            }
            else
            {
                if (pingButtons.GetStateButtonsOfType(pingType) != UIButtonColor.State.Normal)
                {
                    pingButtons.SetStateButtonsOfType(pingType, UIButtonColor.State.Normal);
                    pingButtons.SetHoverButtonScalerOfType(pingType, false);
                }
            }
        }
    }

    IMiniMapViewComponent miniMapView;
    PingButtonSet pingButtons;
    /// <summary>
    /// True from press to release; Tick does nothing while it is false.
    /// </summary>
    bool isPinging;
    Vector3 pressPositionOnMap;
    Vector3 pressMousePosition;
}
