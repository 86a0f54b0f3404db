/*
 * Turns the tasks held by a Visual Studio error list handler into a ConversionMessages collection.
 * Each GeneralErrorTask whose category is in FilterTaskErrorCategories becomes one message, and
 * every other entry is skipped. The category picks the message kind, and the text holds the
 * category, the task text, the document and a one-based position. The generic and non-generic
 * Convert members build the same result.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Shell;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport
{
  public class ErrorListHandlerToConversionMessagesConverter : IErrorListHandlerConverter<ConversionMessages>, IErrorListHandlerConverter
  {
    /// <summary>
    /// Takes every TaskErrorCategory value as the filter, so all general error tasks pass. A
    /// category outside Error, Warning and Message still makes ToConversionMessageKind throw.
    /// </summary>
    public ErrorListHandlerToConversionMessagesConverter() : this(Enum.GetValues(typeof(TaskErrorCategory)).Cast<TaskErrorCategory>().ToArray())
    {
    }

    /// <summary>
    /// Copies the arguments into a new list, so changing the caller's array afterwards does not
    /// change the filter.
    /// </summary>
    public ErrorListHandlerToConversionMessagesConverter(params TaskErrorCategory[] filterTaskErrorCategories) : this(new List<TaskErrorCategory>(filterTaskErrorCategories))
    {
    }

    public ErrorListHandlerToConversionMessagesConverter(ICollection<TaskErrorCategory> filterTaskErrorCategories)
    {
      FilterTaskErrorCategories = filterTaskErrorCategories;
    }

    protected ConversionMessageKind ToConversionMessageKind(TaskErrorCategory taskErrorCategory)
    {
      switch (taskErrorCategory)
      {
        case TaskErrorCategory.Error:
          return ConversionMessageKind.Error;
        case TaskErrorCategory.Warning:
          return ConversionMessageKind.Warning;
        case TaskErrorCategory.Message:
          return ConversionMessageKind.Info;
      }
      // Any category not mapped above ends here, and Convert lets the exception escape.
      throw new NotImplementedException(taskErrorCategory.ToString());
    }

    public ConversionMessages Convert(ErrorListHandler errorListHandler)
    {
      ConversionMessages conversionMessages = new ConversionMessages();
      foreach (object obj in errorListHandler)
      {
        GeneralErrorTask generalErrorTask = obj as GeneralErrorTask;
        if (generalErrorTask != null && FilterTaskErrorCategories.Contains(generalErrorTask.ErrorCategory))
        {
          ConversionMessageKind kind = ToConversionMessageKind(generalErrorTask.ErrorCategory);
          string text = string.Format("{0}: {1} ({2},{3},{4})", generalErrorTask.ErrorCategory.ToString(), generalErrorTask.Text, generalErrorTask.Document, generalErrorTask.Line + 1, generalErrorTask.Column + 1);
          conversionMessages.AddMessage(kind, text);
        }
      }
      return conversionMessages;
    }

    object IErrorListHandlerConverter.Convert(ErrorListHandler errorListHandler)
    {
      ConversionMessages conversionMessages = new ConversionMessages();
      foreach (object obj in errorListHandler)
      {
        GeneralErrorTask generalErrorTask = obj as GeneralErrorTask;
        if (generalErrorTask != null && FilterTaskErrorCategories.Contains(generalErrorTask.ErrorCategory))
        {
          ConversionMessageKind kind = ToConversionMessageKind(generalErrorTask.ErrorCategory);
          string text = string.Format("{0}: {1} ({2},{3},{4})", generalErrorTask.ErrorCategory.ToString(), generalErrorTask.Text, generalErrorTask.Document, generalErrorTask.Line + 1, generalErrorTask.Column + 1);
          conversionMessages.AddMessage(kind, text);
        }
      }
      return conversionMessages;
    }

    /// <summary>
    /// Only tasks whose category this collection contains are converted. An empty collection yields
    /// no messages at all.
    /// </summary>
    public ICollection<TaskErrorCategory> FilterTaskErrorCategories { get; set; }
  }
}
