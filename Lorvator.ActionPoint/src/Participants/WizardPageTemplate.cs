using System;
using System.IO;
using System.Windows.Forms;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Participants
{
	/// <summary>
	/// The wizard's template step: lists the field templates (templates\*.xml beside the
	/// assembly) and reports the chosen one by name, without ".xml", as LoadTemplate takes it.
	/// </summary>
	public class WizardPageTemplate : Form
	{
		private Label Title;
		private ListBox ListTemplates;
		private ReadCsv localizer;

		public WizardPageInfo.WizardMode Mode { get; set; }

		/// <summary>
		/// The selected template, or null when none is selected.
		/// </summary>
		public string TemplateName
		{
			get { return ListTemplates.SelectedItem as string; }
		}

		public WizardPageTemplate(ReadCsv pLocalizer)
		{
			localizer = pLocalizer;
			FormBorderStyle = FormBorderStyle.None;
			Title = new Label();
			Title.Dock = DockStyle.Top;
			Title.Text = localizer != null ? localizer.GetString("Template") : "Template";
			ListTemplates = new ListBox();
			ListTemplates.Dock = DockStyle.Fill;
			Controls.Add(ListTemplates);
			Controls.Add(Title);
		}

		public void Show(bool Forward)
		{
			this.Visible = true;
			if (Forward)
			{
				ListTemplates.Items.Clear();
				string path = ActionPoint.AssemblyDirectory + "\\templates\\";
				foreach (string file in Directory.GetFiles(path))
				{
					// AllFields.xml is the list of available fields, not a template.
					string name = Path.GetFileNameWithoutExtension(file);
					if (file.ToUpper().EndsWith(".XML") && !name.Equals("AllFields", StringComparison.OrdinalIgnoreCase))
						ListTemplates.Items.Add(name);
				}
			}
		}

		public void Hide(bool Forward)
		{
			this.Visible = false;
		}
	}
}
