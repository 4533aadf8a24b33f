// Stand-in for the event-broker attributes of the Composite UI Application Block
// (namespace Microsoft.Practices.CompositeUI.EventBroker): a view marks the methods the host's
// event broker calls when a topic is raised, and on which thread it wants them called.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Thread on which the broker calls a subscriber.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that raised the topic.</summary>
        Publisher,
        /// <summary>On a worker thread of the thread pool.</summary>
        Background,
        /// <summary>On the thread of the user interface.</summary>
        UserInterface
    }

    /// <summary>
    /// Marks a method (object sender, EventArgs-derived args) as subscriber of an event topic such
    /// as "event://Dorrinex.Framework.Base/HandleCppEvent".
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
            : this(topic)
        {
            ThreadOption = threadOption;
        }

        public string Topic { get; }

        public ThreadOption ThreadOption { get; set; } = ThreadOption.Publisher;
    }
}
