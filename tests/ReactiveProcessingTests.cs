/*
 * Checks that calling EnableReactiveProcessing twice on one configuration keeps a single section
 * whose type is registered once, while each call's choice lands in the shared service collection:
 * an instance passed to InterpretMessagesUsing becomes that exact singleton, and a type passed to
 * RespondUsing becomes transient.
 */
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FenneTec.Runtime.StreamProcessing.Tests;

public class ReactiveProcessingTests
{
    [Fact]
    public void EnablingTwiceKeepsOneSectionAndRegistersEachChoice()
    {
        var services = new ServiceCollection();
        var query = new All();

        var configuration = new PipelineConfiguration(services)
            .EnableReactiveProcessing(r => r.InterpretMessagesUsing(query))
            .EnableReactiveProcessing(r => r.RespondUsing<Recorder>());

        PipelineSectionSettings section = Assert.Single(configuration.PipelineSections);
        Assert.Single(services, d => d.ServiceType == section.Type);
        ServiceDescriptor singleton = Assert.Single(services, d => d.ServiceType == typeof(All));
        Assert.Equal(ServiceLifetime.Singleton, singleton.Lifetime);
        // Same checks reference identity, not equality.
        Assert.Same(query, singleton.ImplementationInstance);
        Assert.Equal(ServiceLifetime.Transient, services.Single(d => d.ServiceType == typeof(Recorder)).Lifetime);
    }
}
