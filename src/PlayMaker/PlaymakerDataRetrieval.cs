/*
 * Contracts for PlayMaker data requests. A request runs Execute, exposes its input parameters
 * untyped or typed, and takes results through AssignResults; parameters can be cleared and results
 * reset to defaults.
 */
using System;
using NetworkEvents;
using UnityEngine;

namespace PlayMaker
{
	public interface IPlayMakerDataRequest
	{
		void Execute();
		void AssignResults<T>(T results) where T : class, IPlaymakerRequestReturnResults;
		IPlaymakerRequestInputParameters GetInputParameters();
		T GetInputParameters<T>() where T : class, IPlaymakerRequestInputParameters;
	}

	public interface IPlaymakerDataprovidedResult
	{
		Type ReturnType { get; }
	}

	public interface IPlaymakerRequestInputParameters
	{
		void Clear();
	}

	public interface IPlaymakerRequestReturnResults
	{
		void SetDefaultReturnResults();
	}
}
