using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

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
	public class UIFilenameEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "All files (*.*)|*.*";
				if (context != null && context.PropertyDescriptor != null)
				{
					FileDialogFilterAttribute filter = (FileDialogFilterAttribute)context.PropertyDescriptor.Attributes[typeof(FileDialogFilterAttribute)];
					if (filter != null)
					{
						dialog.Filter = filter.Filter;
					}
				}
				string sFile = value as string;
				if (sFile != null && System.IO.File.Exists(sFile))
				{
					dialog.InitialDirectory = System.IO.Path.GetDirectoryName(sFile);
					dialog.FileName = System.IO.Path.GetFileName(sFile);
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					return dialog.FileName;
				}
			}
			return value;
		}
	}
}
