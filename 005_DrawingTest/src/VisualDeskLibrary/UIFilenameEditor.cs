using System;
using System.ComponentModel;

namespace VisualDeskLibrary
{
	/// <summary>
	/// Gives a property's file dialog its filter, e.g. [FileDialogFilter("All files (*.*)|*.*")].
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FileDialogFilterAttribute : Attribute
	{
		private string mFilter;

		public FileDialogFilterAttribute(string filter)
		{
			mFilter = filter;
		}

		public string Filter
		{
			get
			{
				return mFilter;
			}
		}
	}

	/// <summary>
	/// Property-grid editor of a file name: the "..." button opens a file dialog, filtered by the
	/// property's FileDialogFilterAttribute, that starts at the current file. Cancel keeps the value.
	/// </summary>
	public class UIFilenameEditor : CoreUtilities.propertyFileNameEditorImage
	{
		protected override string Filter(ITypeDescriptorContext context)
		{
			FileDialogFilterAttribute filter = null;
			if (context != null && context.PropertyDescriptor != null)
			{
				filter = (FileDialogFilterAttribute)context.PropertyDescriptor.Attributes[typeof(FileDialogFilterAttribute)];
			}
			return filter != null ? filter.Filter : "All files (*.*)|*.*";
		}
	}
}
