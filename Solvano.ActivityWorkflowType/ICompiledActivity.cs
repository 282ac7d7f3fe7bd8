/*
 * A designer-instantiable activity template that also exposes its XAML, description and name.
 */
using System;
using System.Activities.Presentation;

namespace Solvano.ActivityWorkflowType
{
    public interface ICompiledActivity : IActivityTemplateFactory
    {
        String XAML { get; }
        String Description { get; }
        String ActivityName { get; }
    }
}
