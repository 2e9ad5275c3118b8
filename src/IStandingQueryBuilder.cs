/*
 * Contract for turning a stream of processing contexts into a stream of actionable contexts.
 */
using System;

namespace FenneTec.Runtime.StreamProcessing;

public interface IStandingQueryBuilder
{
    IObservable<ActionableContext> Build(IObservable<IProcessingContext> stream);
}
