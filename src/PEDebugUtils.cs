/*
 * Prefixes log messages with the calling type's name, and gathers cardinal moves into a letter
 * string until it is logged.
 */
using System;
using UnityEngine;

public static class PEDebugUtils
{
	public enum causes { ParameterNull, TypeNotUsed, MoveInProgress };

	/// <summary>
	/// Gets one of N, E, S or W per registered move; Up, Down, None and any other vector add
	/// nothing.
	/// </summary>
	private static string patternDirection = "";

	public static void ActionDismissed(PERenderAction action, Type caller, causes cause)
	{
		LogWarning(caller, "Action dismissed (" + cause + ") : " + action.GetActionType() + " " + action.GetActionId());
	}

	public static void LogError(Type caller, string message)
	{
		Debug.LogError(caller.Name + " : " + message);
	}

	public static void LogWarning(Type caller, string message)
	{
		Debug.LogWarning(caller.Name + " : " + message);
	}

	public static void RegisterDirection(Vector3 direction)
	{
		if (direction == PEDirections.Nord)
		{
			patternDirection += "N";
		}
		else if (direction == PEDirections.Est)
		{
			patternDirection += "E";
		}
		else if (direction == PEDirections.Sud)
		{
			patternDirection += "S";
		}
		else if (direction == PEDirections.West)
		{
			patternDirection += "W";
		}
	}

	/// <summary>
	/// Logs the pattern only when it is not empty, but always clears it so the next pattern starts
	/// fresh.
	/// </summary>
	public static void FlushPatternDirection()
	{
		if (patternDirection.Length > 0)
		{
			Debug.Log("Pattern : " + patternDirection);
		}
		patternDirection = "";
	}
}
