using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace CoreUtilities
{
	/// <summary>
	/// Property-grid [...] editor that picks a rules table from the RulesTables folder; the value
	/// is the table's name, without folder or extension.
	/// </summary>
	public class propertyFileNameEditorResource : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}//end of method..

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Rules tables (*.xml)|*.xml";
				dialog.InitialDirectory = Path.Combine(Environment.CurrentDirectory, "RulesTables");
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					return Path.GetFileNameWithoutExtension(dialog.FileName);
				}
			}
			return value;
		}//end of method..
	}//end of class..

	/// <summary>
	/// Property-grid [...] editor that picks an image file; the value is its full path.
	/// </summary>
	public class propertyFileNameEditorImage : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}//end of method..

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Filter(context);
				if (value is string && File.Exists((string)value))
				{
					dialog.FileName = (string)value;
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					return dialog.FileName;
				}
			}
			return value;
		}//end of method..

		protected virtual string Filter(ITypeDescriptorContext context)
		{
			return "Images (*.bmp;*.gif;*.jpg;*.jpeg;*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files (*.*)|*.*";
		}//end of method..
	}//end of class..
}//end of namespace..
