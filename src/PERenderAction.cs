/*
 * Holds one render step: its type, id, order, string parameters and a done flag. Static helpers
 * read a named value from "key=value" strings and parse an "(x, y, z)" string into a Vector3.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PERenderAction {
    public enum actionType{Engine,Move,Activation,Animation,Sound,WaitFor,WaitTime,FreeMove};

    actionType type;
    string actionId;
    int actionOrder;
    string[] actionParameters;
    bool isDone;

    public PERenderAction(actionType action, string id, string[] parameters = null, int order = 0) {
        type = action;
        actionId = id;
        actionOrder = order;
        actionParameters = parameters;
    }

    public actionType GetActionType() {
        return type;
    }

    public string GetActionId() {
        return actionId;
    }

    public int GetActionOrder() {
        return actionOrder;
    }

    public string[] GetActionParameters() {
        return actionParameters;
    }

    public bool IsDone(){
        return isDone;
    }

    public void Done() {
        isDone = true;
    }

    /// <summary>
    /// Returns the value of the first entry whose key matches exactly, or null when none does.
    /// Entries without exactly one '=', such as "a" or "a=b=c", are skipped.
    /// </summary>
    public static string GetParameterValue(string parameterName, string[] parameters) {
        foreach (var item in parameters) {
            var keyValue = item.Split('=');
            if (keyValue.Length == 2) {
                if (keyValue[0].Equals(parameterName)) {
                    return keyValue[1];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// "(1.5, -2, 3)" loses its parentheses, splits into "1.5", "-2" and "3", is trimmed, and is
    /// parsed with invariant culture into (1.5, -2, 3). Fewer than three parts throws an index
    /// error before the try; extra parts are ignored.
    /// </summary>
    public static Vector3 GetVectorFromString(string vector) {
        if (vector.StartsWith("(") && vector.EndsWith(")")) {
            vector = vector.Substring(1, vector.Length - 2);
        }
        var components = vector.Split(',');
        components[0] = components[0].Trim();
        components[1] = components[1].Trim();
        components[2] = components[2].Trim();

        Vector3 result;
        try {
            result = new Vector3(float.Parse(components[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture), float.Parse(components[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture), float.Parse(components[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
        } catch (Exception e) {
            PEDebugUtils.LogError(typeof(PERenderAction), "Parse Error on GetVector from : " + string.Join(",", components) + " with exception : " + e.Message );
            result = Vector3.zero;
            // A parse failure is logged and then rethrown wrapped with the input string, so
            // callers still see the exception.
            throw new Exception("Parse Error on GetVector from: " + vector, e);
        }
        return result;
    }
}
