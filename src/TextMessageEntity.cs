/*
 * Builds localized message records that hold text, timing, a portrait sprite name, urgency and an
 * optional control to point out. Every convenience overload forwards to the full CreateLocalized,
 * which looks up the text, works out a duration and maps the expression to a sprite name.
 */
using UnityEngine;

public class TextMessageEntity
{
    public enum Expression
    {
        Normal1,
        Normal2,
        Warn1,
        Warn2,
        Relax,
        Nervous,
    }

    public static string DefaultExpression = "co_normal1";
    public string text = string.Empty;
    public float duration = 6;
    public string expression = string.Empty;
    public bool hideAtEnd = true;
    public float delay;
    public string evidenceVerb = string.Empty;
    public string evidenceTargetName = string.Empty;
    public MessageUrgency urgency;

    public enum MessageUrgency
    {
        Normal,
        Moderate,
        Priority
    }

    public static string getSpriteNameFromExpression(Expression expression)
    {
        // Entries follow the Expression enum order, so an enum value indexes its sprite name.
        string[] arrNames = new string[]
        {
            "co_normal1",
            "co_normal2",
            "co_warn1",
            "co_warn2",
            "co_relax",
            "co_nervous",
            "empty"
        };

        return arrNames[(int)expression];
    }

    public static TextMessageEntity CreateLocalized(string _text, float _delay, float _duration)
    {
        // Passing -1 keeps the duration worked out from the text length.
        return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, _delay, _duration, false, null, string.Empty);
    }

    public static TextMessageEntity CreateLocalized(string _text)
    {
        // Uses a one-second delay and a duration based on the text length.
        return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, 1, -1, false, null, string.Empty);
    }

    /// <summary>
    /// Every overload passes false for hideAtEnd, unlike the field default of true.
    /// </summary>
    public static TextMessageEntity CreateLocalized(string _text, Expression _expression, MessageUrgency _urgency, float _delay, float _duration, bool _hideAtEnd, string _targetEvidenceControl, string _evidenceVerb)
    {
        TextMessageEntity textMesage = new TextMessageEntity();
        if (string.IsNullOrEmpty(_text))
        {
            textMesage.text = string.Empty;
            // With no text to measure, six seconds is used.
            textMesage.duration = 6;
        }
        else
        {
            textMesage.text = Localization.Get(_text);
            // Integer division adds one second per full 20 characters. A 45-character string gives
            // 3 + 2 = 5 seconds.
            textMesage.duration = 3 + (textMesage.text.Length / 20);
        }
        // The value -1 means no explicit duration, so the computed one stays.
        if (_duration != -1)
        {
            textMesage.duration = _duration;
        }
        textMesage.delay = _delay;
        textMesage.urgency = _urgency;
        textMesage.expression = getSpriteNameFromExpression(_expression);
        textMesage.hideAtEnd = _hideAtEnd;
        textMesage.evidenceVerb = _evidenceVerb;
        textMesage.evidenceTargetName = _targetEvidenceControl;
        return textMesage;
    }

    public static TextMessageEntity CreateLocalized(string _text, float _delay, float _duration, string _targetEvidenceControl, string _evidenceVerb)
    {
        return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, _delay, _duration, false, _targetEvidenceControl, _evidenceVerb);
    }

    public static TextMessageEntity CreateLocalized(string _text, string _targetEvidenceControl, string _evidenceVerb)
    {
        // Uses a fixed six-second duration and no delay.
        return CreateLocalized(_text, Expression.Normal1, MessageUrgency.Normal, 0, 6, false, _targetEvidenceControl, _evidenceVerb);
    }
}
