using System;
using System.Globalization;
using UnityEngine;

public class PERenderAction {
    public enum actionType{Engine,Move,Activation,Animation,Sound,WaitFor,WaitTime,FreeMove};

    actionType renderAction;
    string actionId;
    int actionOrder;
    string[] actionParameters;
    bool isDone;

    public PERenderAction(actionType action, string id, string[] parameters = null, int order = 0) {
        renderAction = action;
        actionId = id;
        actionOrder = order;
        actionParameters = parameters;
    }

    public actionType GetActionType() {
        return renderAction;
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

    public static string GetParameterValue(string parameterName, string[] parameters) {
        foreach (var item in parameters) {
            var getter = item.Split('=');
            if (getter.Length == 2) {
                if (getter[0].Equals(parameterName)) {
                    return getter[1];
                }
            }
        }

        return null;
    }

    public static Vector3 GetVectorFromString(string vector) {
        if (vector.StartsWith("(") && vector.EndsWith(")")) {
            vector = vector.Substring(1, vector.Length - 2);
        }
        var vectorValue4Get = vector.Split(',');
        vectorValue4Get[0] = vectorValue4Get[0].Trim();
        vectorValue4Get[1] = vectorValue4Get[1].Trim();
        vectorValue4Get[2] = vectorValue4Get[2].Trim();

        Vector3 result;
        try {
            result = new Vector3(float.Parse(vectorValue4Get[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture), float.Parse(vectorValue4Get[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture), float.Parse(vectorValue4Get[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
        } catch (Exception e) {
            PEDebugUtils.LogError(typeof(PERenderAction), "Parse Error on GetVector from : " + string.Join(",", vectorValue4Get) + " with exception : " + e.Message );
            result = Vector3.zero;
            throw new Exception("Parse Error on GetVector from: " + vector, e);
        }
        return result;
    }
}
