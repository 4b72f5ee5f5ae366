/*
 * Thin static wrapper over GameAnalytics. SetBuildVersion sets a build string made of the game
 * version and A/B test group, sets the custom user id and marks the wrapper initialized. Until
 * that happens, every log method silently drops its event. Log methods join their parts with ":"
 * into design event ids, optionally with a numeric value, and a few also send business events with
 * amounts scaled or cast to int.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;

static class Tracker
{
    /// <summary>
    /// Set on the first SetBuildVersion call and never reset to false.
    /// </summary>
    static       bool   isGAInitialized;
    static       string mapName;

    static void OnNewSesion(string mode)
    {   
        // The user id is updated on every call, including calls after initialization.
        GA.API.GenericInfo.SetCustomUserID(mode);

        if (isGAInitialized == true)
            return;
        
        isGAInitialized = true;
    }

    public static void SetBuildVersion(string gameVersion, string gui)
    {
        // For example, version "100" with test group "B" gives the build "100 - B".
        string Build = gameVersion + " - " + ABTestingHelper.GetTestGroupName();
        GA.SettingsGA.Build = Build;

        Utility.Console.Log("GA Build " + Build); 
        OnNewSesion(gui);
    }

    public static void SetCustomArea(int level, string mapName)
    {
        // For example, level 3 and map "Arena" give "3_Arena"; unlike the log methods, this runs
        // even before initialization.
        string laststring = string.Format("{0}_{1}", level, mapName);
        Utility.Console.Log(laststring);
        GA.SettingsGA.SetCustomArea(laststring);
    }
    
    public static void Clear()
    { }

    public static void LogEvent(string eventName)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventName);
    }

    public static void LogEvent(string eventName, int levelDifference)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventName, levelDifference);
    }

    /// <summary>
    /// For example, ("Shop", "Buy", 5) sends the event "Shop:Buy" with the value 5.
    /// </summary>
    public static void LogEvent(string eventString1, string eventString2, int i)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2, i);
    }

    public static void LogEvent(string eventString1, string eventString2)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2);
    }

    public static void LogEvent(string eventString1, string eventString2, string eventString3, int count)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2 + ":" + eventString3, count);
    }

    /// <summary>
    /// Sends a design event with the raw text, then an error event with double quotes turned into
    /// single quotes and CR or LF into spaces, with the parts joined by ";". data must not be null,
    /// because Replace is called on it.
    /// </summary>
    public static void LogErrorEvent(string eventName, string errorMessage, string data)
    {
        if (isGAInitialized)
        {
            GA.API.Design.NewEvent("Error" + ":" + eventName + ":" + errorMessage);
            string laststring = eventName + ";" + errorMessage;
            string str = laststring.Replace('"', '\'').Replace('\n', ' ').Replace('\r', ' ');
            string str2 = data.Replace('"', '\'').Replace('\n', ' ').Replace('\r', ' ');
            GA.API.Error.NewEvent(GA_Error.SeverityType.debug, str + ";" + str2);
        }
    }

    public static void LogEvent(string eventString1, string eventString2, string eventString3)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2 + ":" + eventString3);
    }

    public static void LogEvent(string eventString1, string eventString2, string eventString3, string eventString4, int count)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2 + ":" + eventString3 + ":" + eventString4, count);
    }

    public static void LogEvent(string eventString1, string eventString2, string eventString3, string eventString4)
    {
        if (isGAInitialized)
            GA.API.Design.NewEvent(eventString1 + ":" + eventString2 + ":" + eventString3 + ":" + eventString4);
    }
    
    public static void LogIdEvent(int tutorialID)
    {
        // Always sends the same event id, whatever tutorialID is passed.
        if (isGAInitialized == true)
            GA.API.Design.NewEvent("Tutorial:Start");
    }

    public static void LogCountEvent(string mechName, uint index, string category)
    {
        if (isGAInitialized == true)
            GA.API.Design.NewEvent("Env:TutorialUnlock:" + category + ":" + mechName, index);
    }

    public static void LogAmountEvent(string eventString1, string eventString2, int amount)
    {
        // A prefix resolved at run time comes before the two parts, which are joined by ":".
        if (isGAInitialized == true)
            GA.API.Design.NewEvent(StringResolver.ResolveString(1518598717) + eventString1 + ":" + eventString2, amount);
    }

    public static void LogLevelEvent(string eventString1, string eventString2, int level)
    {
        if (isGAInitialized == true)
            GA.API.Design.NewEvent(StringResolver.ResolveString(1518598674) + eventString1 + ":" + eventString2, level);
    }

    public static void LogValueEvent(string eventString1, uint i)
    {
        if (isGAInitialized == true)
            GA.API.Design.NewEvent("Game_End:" + eventString1, i);
    }

    public static void LogBusinessEvent(string eventString1, uint cost)
    {
        if (isGAInitialized == true)
        {
            GA.API.Design.NewEvent("Revive:" + eventString1, cost);
            // The design event carries the uint cost, and the business event carries it cast to
            // int with the currency "gol".
            GA.API.Business.NewEvent("Revive:" + eventString1, "gol", (int)cost);
        }
    }

    public static void LogPriceEvent(string eventString1, float price)
    {
        // The price is scaled by 100 and truncated, so 2.5 becomes 250.
        if (isGAInitialized == true)
            GA.API.Business.NewEvent(StringResolver.ResolveString(1518599093) + eventString1, "Counter", (int)(price * 100.0f));
    }

    public static void LogMarkerEvent(string eventString1)
    {           
        if (isGAInitialized == true)
            GA.API.Design.NewEvent(StringResolver.ResolveString(1518599093) + eventString1);
    }

    public static void LogScaledEvent(double code, float scale)
    {
        // The code is rendered with double.ToString, so 404 gives "…StatusCodeWebrequest:404", and
        // scale is multiplied by 100 and truncated.
        if (isGAInitialized == true)
            GA.API.Business.NewEvent("Application:StatusCodeWebrequest:" + code.ToString(), "Counter", (int)(scale * 100.0f));
    }
}

/// <summary>
/// Photon request with operation code 12 whose parameter 17 carries the name set by Inject, which
/// must run before CreateRequest. When the response arrives, the name is removed from
/// InviteRegistry.prices and the result holds that name plus the remaining entries.
/// </summary>
sealed class RemoveItemRequest : DefaultAlternativeService<ChoiceDefinition>, IServiceRequest<string>, IAnswerOnComplete<ChoiceDefinition>, IPhotonRequest2
{
    string mechname;

    public RemoveItemRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518518223), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 12;
    }

    public void Inject(string name)
    {
        mechname = name;
    }

    protected override ChoiceDefinition ParseResponse(OperationResponse response)
    {
        // The shared prices list changes only when a response arrives, not when the request is
        // sent.
        InviteRegistry.prices.Remove(mechname);

        return new ChoiceDefinition(mechname, InviteRegistry.prices.ToArray());
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest operationParams = new OperationRequest();
        operationParams.OperationCode = GetOperationCode();
        operationParams.Parameters = new Dictionary<byte, object>();
        operationParams.Parameters[17] = mechname;
        return operationParams;
    }
}
