/*
 * Reserves space through GUILayoutUtility.GetRect, sized by the content and style, and passes that
 * Rect to the matching PXGUI method, so shadowed labels and buttons can flow in automatic layout.
 * The result of each button is passed back unchanged.
 */
using UnityEngine;

public static class PXGUILayout {
    
    //LABELS
    public static void LabelShadow(GUIContent content, GUIStyle style, Color   shadowColor, Vector2 direction)  => PXGUI.LabelShadow(GUILayoutUtility.GetRect(content, style), content, style, shadowColor, direction);
    /// <summary>
    /// The options reach only GetRect, where they can change the reserved size; drawing inside the
    /// Rect ignores them.
    /// </summary>
    public static void LabelShadowLight(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => PXGUI.LabelShadowLight(GUILayoutUtility.GetRect(content, style, options), content, style);
    public static void LabelShadowDark(GUIContent content, GUIStyle style, params GUILayoutOption[] options)  => PXGUI.LabelShadowDark(GUILayoutUtility.GetRect(content, style, options), content, style);
    public static void LabelShadow(string text, GUIStyle style, Color shadowColor, Vector2 direction)         => PXGUI.LabelShadow(GUILayoutUtility.GetRect(new GUIContent(text), style), new GUIContent(text), style, shadowColor, direction);
    /// <summary>
    /// The GUIContent built here serves only for measuring; the raw string is passed on and wrapped
    /// again by PXGUI.
    /// </summary>
    public static void LabelShadowLight(string text, GUIStyle style, params GUILayoutOption[] options)        => PXGUI.LabelShadowLight(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);
    public static void LabelShadowDark(string text, GUIStyle style, params GUILayoutOption[] options)         => PXGUI.LabelShadowDark(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);

    //BUTTONS
    public static bool ButtonShadow(GUIContent content, GUIStyle style, Color   shadowColor, Vector2 direction) => PXGUI.ButtonShadow(GUILayoutUtility.GetRect(content, style), content, style, shadowColor, direction);
    public static bool ButtonShadowLight(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => PXGUI.ButtonShadowLight(GUILayoutUtility.GetRect(content, style, options), content, style);
    public static bool ButtonShadowDark(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => PXGUI.ButtonShadowDark(GUILayoutUtility.GetRect(content, style, options), content, style);

    /// <summary>
    /// Each call reserves one layout slot, so like any GUILayout control these must run in the same
    /// order on every OnGUI event.
    /// </summary>
    public static bool ButtonShadow(string text, GUIStyle style, Color   shadowColor, Vector2 direction) => PXGUI.ButtonShadow(GUILayoutUtility.GetRect(new GUIContent(text), style), new GUIContent(text), style, shadowColor, direction);
    public static bool ButtonShadowLight(string text, GUIStyle style, params GUILayoutOption[] options) => PXGUI.ButtonShadowLight(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);
    public static bool ButtonShadowDark(string text, GUIStyle style, params GUILayoutOption[] options) => PXGUI.ButtonShadowDark(GUILayoutUtility.GetRect(new GUIContent(text), style, options), text, style);
}
