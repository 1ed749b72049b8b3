/*
 * Draws eight dots on a circle and, every tenth of a second, moves a bright head on by one dot
 * while the dots behind it fade. Awake builds the dots, so the layer, sorting order and colour
 * setters work only after it has run, which AddComponent in Create brings about.
 */
using System;
using UnityEngine;

/// <summary>
/// A ring of dots that runs round while something is awaited
/// </summary>
public class UIWaitingIndicator : MonoBehaviour
{
    private const int DOTS = 8;
    private const float RADIUS = 20;
    private const float DOT_SIZE = 8;
    private const float STEP_TIME = 0.1f;

    private RectMesh[] _dots;
    private Color _color = Color.white;
    private int _step;
    private float _time;

    public static UIWaitingIndicator Create()
    {
        return new GameObject("Waiting").AddComponent<UIWaitingIndicator>();
    }

    public int LayerId
    {
        get { return gameObject.layer; }
        set
        {
            gameObject.layer = value;
            foreach (var dot in _dots)
                dot.gameObject.layer = value;
        }
    }

    public int SortingOrder
    {
        get { return _dots[0].SortingOrder; }
        set
        {
            foreach (var dot in _dots)
                dot.SortingOrder = value;
        }
    }

    public Color Color
    {
        get { return _color; }
        set
        {
            _color = value;
            UpdateDots();
        }
    }

    private void Awake()
    {
        _dots = new RectMesh[DOTS];
        for (int i = 0; i < DOTS; ++i)
        {
            double angle = Math.PI * 2 * i / DOTS;
            _dots[i] = new GameObject("Dot").AddComponent<RectMesh>();
            _dots[i].transform.parent = transform;
            // Sine for x and cosine for y put dot 0 at the top and the following dots clockwise
            // from it, 20 units out.
            _dots[i].transform.localPosition = new Vector3((float)Math.Sin(angle) * RADIUS, (float)Math.Cos(angle) * RADIUS, 0);
            _dots[i].Build(new Vector3(DOT_SIZE, DOT_SIZE, 0), _color);
        }

        UpdateDots();
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (_time < STEP_TIME)
            return;

        // Subtracting rather than zeroing keeps the leftover time; a long frame still advances
        // only one step.
        _time -= STEP_TIME;
        _step = (_step + 1) % DOTS;
        UpdateDots();
    }

    // the dot at the head of the run is opaque, the ones behind it fade out
    private void UpdateDots()
    {
        for (int i = 0; i < DOTS; ++i)
        {
            // Example with step 3: dot 3 is 0 behind and fully opaque, dot 2 is 1 behind at 7/8
            // alpha, and dot 4 is 7 behind at 1/8.
            int behind = (_step - i + DOTS) % DOTS;
            _dots[i].Color = new Color(_color.r, _color.g, _color.b, _color.a * (1f - (float)behind / DOTS));
        }
    }
}
