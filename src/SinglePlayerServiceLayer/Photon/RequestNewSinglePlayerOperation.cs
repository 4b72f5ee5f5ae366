/*
 * Defines the codes for single-player operations, parameters, errors and events in the Photon
 * service layer. Members without an explicit value count on from the one before.
 */
using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.ServiceLayer;
using UnityEngine;

namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerOperationCode : byte
    {
        GetInitialRobotSinglePlayer = 10,
        GetNextRobotSinglePlayer = 11,
        SinglePlayerGameEnded = 12,
        SinglePlayerGameStarted = 13
    }

    /// <summary>
    /// Guid is 0, so StaticData is 1 and MachineColors is 9; inserting a member shifts every later
    /// value.
    /// </summary>
    public enum SinglePlayerParameterCode : byte
    {   
        Guid = 0,  
        StaticData,
        Text,
        SessionId,
        MachineModel,
        RobotCPU,
        RobotName,
        Flag,
        ExperienceValue,
        MachineColors
    }

    /// <summary>
    /// Backed by short; None is 0, then UnexpectedError is 9 and WrongNumberOfAuthParams is 10.
    /// </summary>
    public enum SinglePlayerErrorCode : short
    {
        None,
        DatabaseError = 8,
        UnexpectedError,
        WrongNumberOfAuthParams
    }

    public enum SinglePlayerEventCode : byte
    {
        DuplicateLogin = 0,
        DevMessage,
        NewSessionId,
        SpawnRobot,
        SpawnRobotError,
        UpdateExperience,
        NoRobotFoundError
    }
}
