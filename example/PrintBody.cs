/*
 * An action that writes each message body, decoded as UTF-8 text, to the console and completes
 * synchronously.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace FenneTec.Runtime.StreamProcessing.Example;

/// <summary>
/// Prints each message's body.
/// </summary>
public class PrintBody : IAction
{
    public Task Action(ActionableContext context)
    {
        Console.WriteLine($"Action: {Encoding.UTF8.GetString(context.Body)}");
        return Task.CompletedTask;
    }
}
