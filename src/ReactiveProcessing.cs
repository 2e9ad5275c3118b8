/*
 * Adds a reactive pipeline section and lets callers choose its standing query builder, action and
 * batch completer through fluent extension methods. EnableReactiveProcessing must run first,
 * because every selector finds the first ReactivePipelineSectionSettings among the pipeline
 * sections and sets one type on it. If that section is missing, First throws
 * InvalidOperationException. Each selector has two forms. The form without an argument registers T
 * as transient, so the container builds it. The form that takes an instance registers that object
 * as a singleton. Calling a selector again overwrites the stored type, but the earlier service
 * registration stays in the collection.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace FenneTec.Runtime.StreamProcessing;

public static class ReactiveProcessing
{
    /// <summary>
    /// Returns the same pipeline configuration, so further pipeline setup can chain after this
    /// call.
    /// </summary>
    public static PipelineConfiguration EnableReactiveProcessing(this PipelineConfiguration configuration,
        Action<ReactiveProcessingConfiguration> callback)
    {
        IServiceCollection collection = configuration.ServiceCollection;
        PipelineSections sections = configuration.PipelineSections;
        // Adds the section only when none of its type is registered yet, so calling this twice never
        // adds the section or its service a second time.
        if (sections.All(r => r.Type != typeof(ReactivePipelineSection)))
        {
            sections.Add(new ReactivePipelineSectionSettings { Type = typeof(ReactivePipelineSection) });
            collection.AddTransient<ReactivePipelineSection>();
        }

        // The callback runs after the section exists, so selector calls made inside it can find
        // the settings.
        callback.Invoke(new ReactiveProcessingConfiguration(configuration));
        return configuration;
    }

    public static ReactiveProcessingConfiguration InterpretMessagesUsing<T>(
        this ReactiveProcessingConfiguration configuration)
        where T : class, IStandingQueryBuilder
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).StandingQueryType = typeof(T);
        // With a transient registration, each resolution of T creates a new instance.
        collection.AddTransient<T>();
        return configuration;
    }

    public static ReactiveProcessingConfiguration InterpretMessagesUsing<T>(
        this ReactiveProcessingConfiguration configuration,
        T query)
        where T : class, IStandingQueryBuilder
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).StandingQueryType = typeof(T);
        // The given instance is registered under its static type T, so each resolution of T
        // returns this same object.
        collection.AddSingleton(query);
        return configuration;
    }

    /// <summary>
    /// Follows the same pattern as InterpretMessagesUsing, but stores the action type on the
    /// section settings.
    /// </summary>
    public static ReactiveProcessingConfiguration RespondUsing<T>(
        this ReactiveProcessingConfiguration configuration)
        where T : class, IAction
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).ActionType = typeof(T);
        collection.AddTransient<T>();
        return configuration;
    }

    public static ReactiveProcessingConfiguration RespondUsing<T>(
        this ReactiveProcessingConfiguration configuration, T action)
        where T : class, IAction
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).ActionType = typeof(T);
        collection.AddSingleton(action);
        return configuration;
    }

    /// <summary>
    /// Stores the batch completion type. Here T is registered as transient, while the overload
    /// below registers the given instance as a singleton.
    /// </summary>
    public static ReactiveProcessingConfiguration CompleteBatchesWith<T>(
        this ReactiveProcessingConfiguration configuration)
        where T : class, ICompleteBatches
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).CompletionType = typeof(T);
        collection.AddTransient<T>();
        return configuration;
    }

    public static ReactiveProcessingConfiguration CompleteBatchesWith<T>(
        this ReactiveProcessingConfiguration configuration, T batcher)
        where T : class, ICompleteBatches
    {
        IServiceCollection collection = configuration.Configuration.ServiceCollection;
        ((ReactivePipelineSectionSettings)configuration.Configuration.PipelineSections.First(s =>
            s is ReactivePipelineSectionSettings)).CompletionType = typeof(T);
        collection.AddSingleton(batcher);
        return configuration;
    }
}
