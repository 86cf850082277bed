/*
 * Moves a UI element back and forth along one axis as a sine wave around its anchored rest
 * position while the component is enabled. Disabling it through Enable puts the element back at
 * rest. The rest position is captured lazily the first time Rect is read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class UIElementOscillation : UIBehaviour
{
    private enum Orientations { Horizontal, Vertical }
    [SerializeField] private Orientations Orientation;
    [SerializeField] private float Speed = 4;
    [SerializeField] private float Amplitude = 5;

    private RectTransform _Rect;
    private RectTransform Rect
    {
        get
        {
            // The rest position is captured on first use, so later changes to the anchored
            // position are not picked up.
            if (_Rect == null) Initialize();
            return _Rect;
        }
    }

    private Vector2 OriginalPosition;

    private float Timer;

    private void Update()
    {
        Timer += Time.deltaTime;
        // With Speed 4 and Amplitude 5, the offset is 5·sin(4t) units, repeating about every 1.57
        // s.
        SetPosition(Timer);
    }

    private void Initialize()
    {
        _Rect = GetComponent<RectTransform>();
        OriginalPosition = _Rect.anchoredPosition;
        Timer = 0;
    }

    public void Enable(bool Value)
    {
        enabled = Value;

        if (!Value)
        {
            // Setting Timer to 0 puts the element back at rest, since sin(0) is 0.
            Timer = 0;
            SetPosition(Timer);
        }
    }

    private void SetPosition(float Time)
    {
        if (Orientation == Orientations.Horizontal)
        {
            Rect.anchoredPosition = new Vector2(Mathf.Sin(Time * Speed) * Amplitude + OriginalPosition.x, OriginalPosition.y);
        }
        else
        {
            Rect.anchoredPosition = new Vector2(OriginalPosition.x, Mathf.Sin(Time * Speed) * Amplitude + OriginalPosition.y);
        }
    }
}
