// Stand-in for Unity's UI (Graphic, Image, Button, CanvasRenderer) and TextMeshPro's text
// components: state only, with CrossFadeAlpha fading the renderer's alpha over scaled or real time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasRenderer
    {
        float from = 1f, to = 1f, start, duration;
        bool realTime;

        float Now => realTime ? Time.unscaledTime : Time.time;
        public void SetAlpha(float alpha) { from = to = alpha; duration = 0; }
        public float GetAlpha() => duration <= 0 ? to : Mathf.Lerp(from, to, (Now - start) / duration);

        internal void Fade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            realTime = ignoreTimeScale;
            start = Now;
            to = alpha;
            duration = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        CanvasRenderer renderer;
        public CanvasRenderer canvasRenderer => renderer ??= new CanvasRenderer();
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (Action a in listeners) a(); }
        }
    }
}

namespace TMPro
{
    /// <summary>
    /// This stub defines only Center; TextMeshPro's TextAlignmentOptions has many more values.
    /// </summary>
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
