// Stand-in for the NGUI user-interface toolkit: widgets, labels, sliders, key navigation, panels,
// localisation, the selected object, colour and alpha tweens and NGUITools. Written from the game's
// calls; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField]
    string mText = "";

    public string text { get { return mText; } set { mText = value; } }
}

/// <summary>Setting sliderValue clamps it to 0..1, snaps it to the steps and reports a change to onValueChange.</summary>
public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public OnValueChange onValueChange;
    public int numberOfSteps = 0;

    [SerializeField]
    float rawValue = 1f;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1)
            {
                v = Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            }
            if (v != rawValue)
            {
                rawValue = v;
                if (onValueChange != null)
                {
                    onValueChange(v);
                }
            }
        }
    }
}

/// <summary>Which button the keys move to; a click selects selectOnClick.</summary>
public class UIButtonKeys : MonoBehaviour
{
    public UIButtonKeys selectOnClick;
    /// <summary>
    /// In this stub the up, down, left and right targets are never read, because it has no key
    /// handler. NGUI's UIButtonKeys moves the selection to them when the matching navigation key is
    /// pressed.
    /// </summary>
    public UIButtonKeys selectOnUp;
    public UIButtonKeys selectOnDown;
    public UIButtonKeys selectOnLeft;
    public UIButtonKeys selectOnRight;

    void OnClick()
    {
        if (selectOnClick != null)
        {
            UICamera.selectedObject = selectOnClick.gameObject;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// Setting this in the stub only stores the object. NGUI's UICamera also sends OnSelect(false)
    /// to the object that was selected and OnSelect(true) to the new one.
    /// </summary>
    public static GameObject selectedObject { get; set; }
}

/// <summary>Text for each key; a key with no entry reads as itself.</summary>
public static class Localization
{
    public static readonly Dictionary<string, string> table = new Dictionary<string, string>();

    public static string Get(string key)
    {
        string value;
        return key != null && table.TryGetValue(key, out value) ? value : key;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    /// <summary>Sets this object's label to the text of the key.</summary>
    public void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = Localization.Get(key);
        }
    }
}

/// <summary>Moves a value from its start to its target over the duration, in real time.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor = 1f;

    protected abstract void OnUpdate(float factor);

    protected void Restart(float seconds)
    {
        duration = seconds;
        mFactor = 0f;
        enabled = true;
        if (seconds <= 0f)
        {
            Finish();
        }
    }

    void Update()
    {
        mFactor += EngineHost.FrameTime / duration;
        if (mFactor >= 1f)
        {
            Finish();
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    void Finish()
    {
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            return widget != null ? widget.alpha : panel != null ? panel.alpha : to;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            if (widget != null) widget.alpha = value;
            if (panel != null) panel.alpha = value;
        }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.color : color;
        tween.to = color;
        tween.Restart(duration);
        return tween;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Both ends included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min == max ? min : Random.Range(min, max + 1);
    }
}
