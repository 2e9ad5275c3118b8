/*
 * Registers one reactive pipeline section and records which query builder, action and batch
 * completion types it uses. Each chosen type also goes into the service collection.
 * EnableReactiveProcessing adds the section settings before it runs the callback. The setters
 * inside the callback find those settings with First and write one type property each. When the
 * pipeline does not implement IManagePipeline, nothing is added or recorded, but the callback
 * still runs.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace FenneTec.Runtime.StreamProcessing
{
    public static class StreamProcessingPipelineActionExtensions
    {
        /// <summary>
        /// Returns the same configuration so calls can be chained.
        /// </summary>
        public static StreamProcessingPipelineConfiguration EnableReactiveProcessing( this StreamProcessingPipelineConfiguration configuration,
                                                                                      Action<StreamProcessingPipelineReactiveExtensionPoint> callback )
        {
            var services = configuration.ServiceCollection;

            if( configuration.Pipeline is IManagePipeline managed )
            {
                var sections = managed.PipelineSections;

                // Only ever one of these
                if( sections.All( r => r.Type != typeof( ReactivePipelineSection ) ) )
                {
                    // A repeat call sees an entry with this Type and adds nothing, so every later
                    // setter edits the single existing entry.
                    sections.Add( new ReactivePipelineSectionSettings() { Type = typeof( ReactivePipelineSection ) } );
                    services.AddTransient<ReactivePipelineSection>();
                }
            }

            // This runs after the settings are added, so setters called inside the callback can
            // find them.
            callback.Invoke( new StreamProcessingPipelineReactiveExtensionPoint( configuration ) );

            return configuration;
        }

        /// <summary>
        /// Records T as the standing query type and registers it as transient, so each resolve
        /// builds a new instance. First throws InvalidOperationException when no
        /// ReactivePipelineSectionSettings exists, so EnableReactiveProcessing must have added one.
        /// A second call overwrites the stored type and adds another registration.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint InterpretMessagesUsing<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration )
            where T : class, IStandingQueryBuilder
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).StandingQueryType = typeof( T );

                services.AddTransient<T>();
            }

            return configuration;
        }

        /// <summary>
        /// Registers the given query as a singleton, so every resolve of T returns that instance.
        /// The stored type is the compile-time T, not the instance's runtime type.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint InterpretMessagesUsing<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration,
                                                                                                T query )
            where T : class, IStandingQueryBuilder
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).StandingQueryType = typeof( T );

                services.AddSingleton<T>( query );
            }

            return configuration;
        }

        /// <summary>
        /// Records T as the ActionType and registers it as transient. The precondition and
        /// overwrite rules match InterpretMessagesUsing.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint RespondUsing<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration )
            where T : class, IAction
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).ActionType = typeof( T );

                services.AddTransient<T>();
            }

            return configuration;
        }

        /// <summary>
        /// Registers the given action as the single instance for T.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint RespondUsing<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration,
                                                                                      T action )
            where T : class, IAction
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).ActionType = typeof( T );

                services.AddSingleton<T>( action );
            }

            return configuration;
        }

        /// <summary>
        /// Records T as the CompletionType and registers it as transient.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint CompleteBatchesWith<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration )
            where T : class, ICompleteBatches
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).CompletionType = typeof( T );

                services.AddTransient<T>();
            }

            return configuration;
        }

        /// <summary>
        /// Registers the given batcher as a singleton under T.
        /// </summary>
        public static StreamProcessingPipelineReactiveExtensionPoint CompleteBatchesWith<T>( this StreamProcessingPipelineReactiveExtensionPoint configuration,
                                                                                             T batcher )
            where T : class, ICompleteBatches
        {
            var services = configuration.Configuration.ServiceCollection;

            if( configuration.Configuration.Pipeline is IManagePipeline managed )
            {
                ( managed.PipelineSections.First( s => s is ReactivePipelineSectionSettings ) as ReactivePipelineSectionSettings ).CompletionType = typeof( T );

                services.AddSingleton<T>( batcher );
            }

            return configuration;
        }
    }
}
