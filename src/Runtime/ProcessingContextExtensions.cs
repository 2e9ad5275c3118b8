namespace FenneTec.Runtime;

public static class ProcessingContextExtensions
{
    /// <summary>
    /// Returns the context as its control side; throws InvalidCastException when it has none.
    /// </summary>
    public static IControlProcessing GainControl(this IProcessingContext context) =>
        (IControlProcessing)context;
}
