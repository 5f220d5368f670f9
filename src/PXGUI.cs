/*
 * Draws IMGUI labels and buttons at a given Rect with a drop shadow: the text is painted twice,
 * first offset in a shadow colour and then in place with the caller's style. The button variants
 * draw a button with no text to get the click and the background. They then lay the shadowed text
 * over it through the label path. The Light and Dark presets fix the shadow colour and offset, and
 * the string overloads wrap the text in a GUIContent.
 */
using UnityEngine;

public static class PXGUI 
{
    //LABELS
    public static void LabelShadow(Rect   rect      , GUIContent content       , GUIStyle style, Color   shadowColor, Vector2 direction) {
        // Copying the style leaves the caller's GUIStyle unchanged; only the normal-state text
        // colour of the copy is altered.
        var shadowStyle = new GUIStyle(style);
        shadowStyle.normal.textColor = shadowColor;
        // The shadow is drawn first so the main label paints over it; with direction (0, 1.5) and
        // rect.y 10, the shadow lands at y 11.5 and the text at y 10.
        rect.x += direction.x;
        rect.y += direction.y;
        GUI.Label(rect, content, shadowStyle);
        // Rect is a struct held locally, so undoing the offset restores the position used for the
        // second draw.
        rect.x -= direction.x;
        rect.y -= direction.y;
        GUI.Label(rect, content, style); 
    }
    /// <summary>
    /// The Light shadow is white at alpha 0.5, offset 1.5 pixels down; the Dark preset below uses
    /// black at alpha 0.7 with the same offset.
    /// </summary>
    public static void LabelShadowLight(Rect rect   , GUIContent content       , GUIStyle style, params GUILayoutOption[] options) => LabelShadow(rect, content, style, new Color(1f, 1f, 1f, 0.5f), new Vector2(0f, 1.5f));
    public static void LabelShadowDark(Rect  rect   , GUIContent content       , GUIStyle style, params GUILayoutOption[] options) => LabelShadow(rect, content, style, new Color(0f, 0f, 0f, 0.7f), new Vector2(0f, 1.5f));
    public static void LabelShadow(Rect      rect   , string text              , GUIStyle style, Color   shadowColor, Vector2 direction) => LabelShadow(rect, new GUIContent(text), style, shadowColor, direction);
    public static void LabelShadowLight(Rect rect   , string text              , GUIStyle style, params GUILayoutOption[] options) => LabelShadowLight(rect, new GUIContent(text), style);
    public static void LabelShadowDark(Rect  rect   , string text              , GUIStyle style, params GUILayoutOption[] options) => LabelShadowDark(rect, new GUIContent(text), style);

    //BUTTONS
    public static bool ButtonShadow(Rect   rect, GUIContent content       ,GUIStyle style, Color   shadowColor, Vector2 direction) {
        //Sima button
        var result = GUI.Button(rect, string.Empty, style);

        //Label | somehow shadow version
        var labelStyle = new GUIStyle(style);
        // Clearing the normal, hover and active backgrounds makes the overlaid label draw only
        // text over the button already painted; any other state keeps the style's background.
        labelStyle.normal.background = null;
        labelStyle.hover.background = null;
        labelStyle.active.background = null;
        LabelShadow(rect, content, labelStyle, shadowColor, direction);

        // The click result comes only from the empty-text button; the label drawn on top returns
        // nothing.
        return result;
    }
    public static bool ButtonShadowLight(Rect rect, GUIContent content,     GUIStyle style, params GUILayoutOption[] options) => ButtonShadow(rect, content, style, new Color(1f, 1f, 1f, 0.5f), new Vector2(0f, 1.5f));
    public static bool ButtonShadowDark(Rect rect, GUIContent content  ,    GUIStyle style, params GUILayoutOption[] options) => ButtonShadow(rect, content, style, new Color(0f, 0f, 0f, 0.7f), new Vector2(0f, 1.5f));
    public static bool ButtonShadow(Rect   rect, string text              , GUIStyle style, Color   shadowColor, Vector2 direction) => ButtonShadow(rect, new GUIContent(text), style, shadowColor, direction);
    public static bool ButtonShadowLight(Rect rect, string text,            GUIStyle style, params GUILayoutOption[] options) => ButtonShadowLight(rect, new GUIContent(text), style);
    public static bool ButtonShadowDark(Rect rect, string text,             GUIStyle style, params GUILayoutOption[] options) => ButtonShadowDark(rect, new GUIContent(text), style);
}
