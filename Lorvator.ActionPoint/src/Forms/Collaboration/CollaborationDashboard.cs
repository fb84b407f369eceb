using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Lorvator.Data;
using Telerik.WinControls.Data;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.Collaboration
{
	public partial class CollaborationDashboard : RadForm, ILocalizable
	{
		private System.Windows.Forms.Control mainThreadControl;
		private ParticipantList participantList;
		private bool toggleAllCollaboratorsInProgress = false;
		private bool removeAllHelpInProgress = false;

		public CollaborationDashboard()
		{
			InitializeComponent();

			SetupCollaboratorsGrid();

			// Turned on before SetupHelpGrid, but InitRadGridViewBehavior sets it to false again,
			// so the help grid ends with no filtering row.
			this.radGridViewHelp.ShowFilteringRow = true;
			SetupHelpGrid();
			
			Localize();
		}

		private void SetupCollaboratorsGrid()
		{
			InitRadGridViewBehavior(this.radGridViewCollaborators);
			this.radGridViewCollaborators.AllowEditRow = true; 

			//add column for whether or not participant wants to collaborate
			GridViewCheckBoxColumn colCanCollaborate = new GridViewCheckBoxColumn("CanCollaborate", "CanCollaborate");
			colCanCollaborate.Name = "CanCollaborate";
			colCanCollaborate.FieldName = "CanCollaborate";
			colCanCollaborate.HeaderText = "Can Collaborate";
			colCanCollaborate.IsVisible = false; // maintained in data, but hidden from user
			this.radGridViewCollaborators.MasterTemplate.Columns.Add(colCanCollaborate);

			//add column for enabling collaboration
			GridViewCheckBoxColumn colIsCollaborating = new GridViewCheckBoxColumn("IsCollaborating", "IsCollaborating");
			colIsCollaborating.Name = "IsCollaborating";
			colIsCollaborating.FieldName = "IsCollaborating";
			colIsCollaborating.HeaderText = "";
			colIsCollaborating.ReadOnly = false; 
			colIsCollaborating.Width = 25;
			colIsCollaborating.MaxWidth = 25;
			this.radGridViewCollaborators.MasterTemplate.Columns.Add(colIsCollaborating);

			//add column for name - standard text box column
			GridViewTextBoxColumn colName = new GridViewTextBoxColumn("Name", "Name");
			colName.Name = "Name";
			colName.FieldName = "Name";
			colName.HeaderText = "Name";
			colName.ReadOnly = true;
			this.radGridViewCollaborators.MasterTemplate.Columns.Add(colName);

			//only see people that can collaborate (don't have to candidates to choose from for large ranges)
			FilterDescriptor fd = new FilterDescriptor();
			fd.PropertyName = "CanCollaborate";
			fd.Operator = FilterOperator.IsEqualTo;
			fd.Value = true;
			// The hidden column carries a fixed filter, so non-collaborators stay in the data but
			// are never listed.
			this.radGridViewCollaborators.Columns["CanCollaborate"].FilterDescriptor = fd;

			this.radGridViewCollaborators.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Default;

			this.radGridViewCollaborators.MasterTemplate.SortDescriptors.Add("Name", ListSortDirection.Ascending);

			this.radGridViewCollaborators.ValueChanged += new EventHandler(radGridViewCollaborators_ValueChanged);
		}

		private static void InitRadGridViewBehavior(RadGridView radGridView)
		{
			radGridView.AutoGenerateColumns = false;
			radGridView.EnableFiltering = true;
			radGridView.AllowAddNewRow = false;
			radGridView.AllowDeleteRow = false;
			radGridView.ShowFilteringRow = false;
			radGridView.AllowEditRow = false;
			radGridView.EnableGrouping = false;
		}

		private void SetupHelpGrid()
		{
			InitRadGridViewBehavior(this.radGridViewHelp);

			//add column for command remove from help queue - standard button column
			GridViewCommandColumn columnHelpRemove = new GridViewCommandColumn();
			columnHelpRemove.Name = "Remove";
			columnHelpRemove.HeaderText = "";
			columnHelpRemove.AllowSort = false;
			columnHelpRemove.DefaultText = "Remove";
			columnHelpRemove.UseDefaultText = true;
			columnHelpRemove.Width = 100;
			columnHelpRemove.MinWidth = 100;
			columnHelpRemove.MaxWidth = 100;
			this.radGridViewHelp.MasterTemplate.Columns.Add(columnHelpRemove);

			//add column for whether or not are needing help - standard check-box column 
			//  filter based on checked, so only list those needing help
			GridViewCheckBoxColumn colHelp = new GridViewCheckBoxColumn("RequestingHelp", "RequestingHelp");
			colHelp.Name = "RequestingHelp";
			colHelp.FieldName = "RequestingHelp";
			colHelp.HeaderText = "Requesting Help";
			colHelp.IsVisible = false; // maintained in data, but hidden from user
			this.radGridViewHelp.MasterTemplate.Columns.Add(colHelp);

			//add column for participant name - standard text box column 
			GridViewTextBoxColumn colName = new GridViewTextBoxColumn("Name", "Name");
			colName.Name = "Name";
			colName.FieldName = "Name";
			colName.HeaderText = "Name";
			this.radGridViewHelp.MasterTemplate.Columns.Add(colName);

			//add column for datetime help was requested - standard date/time picker column
			//  sorted by this column - earliest request top
			GridViewDateTimeColumn colHelpRequestTime = new GridViewDateTimeColumn("Time", "RequestHelpTime");
			colHelpRequestTime.Name = "Time";
			colHelpRequestTime.FieldName = "RequestHelpTime";
			colHelpRequestTime.HeaderText = "Time";
			colHelpRequestTime.Width = 100;
			colHelpRequestTime.MinWidth = 100;
			colHelpRequestTime.MaxWidth = 100;
			// "T" is the long time pattern, so only the time of day is shown and the date is
			// hidden.
			colHelpRequestTime.FormatString = "{0:T}";
			this.radGridViewHelp.MasterTemplate.Columns.Add(colHelpRequestTime);

			//only see people that are needing help (don't have to remove)
			FilterDescriptor fdHelp = new FilterDescriptor();
			fdHelp.PropertyName = "RequestingHelp";
			fdHelp.Operator = FilterOperator.IsEqualTo;
			fdHelp.Value = true;
			// Rows whose RequestingHelp is false are filtered out rather than removed, which keeps
			// both grids on the same list.
			this.radGridViewHelp.Columns["RequestingHelp"].FilterDescriptor = fdHelp;

			this.radGridViewHelp.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Default;

			// Sorts by the Time column name, and that column maps to RequestHelpTime, so the
			// earliest request stays on top.
			this.radGridViewHelp.MasterTemplate.SortDescriptors.Add("Time", ListSortDirection.Ascending);

			this.radGridViewHelp.CommandCellClick += new Telerik.WinControls.UI.CommandCellClickEventHandler(radGridViewHelp_CommandCellClick);
		}

		public ParticipantList ParticipantList { get { return participantList; } set { participantList = value; } }


		#region Localizable members

		public void Localize()
		{
			this.Text = ReadCsv.SharedLocalizer.GetStringID(972);
			this.radPageViewPageCollaboration.Text = ReadCsv.SharedLocalizer.GetStringID(976);
			this.radButtonToggleAllCollaboration.Text = ReadCsv.SharedLocalizer[Strings.Action.SelectAll];
			this.radPageViewPageHelp.Text = ReadCsv.SharedLocalizer[Strings.Action.Help];
			this.radButtonClearAllHelp.Text = ReadCsv.SharedLocalizer.GetStringID(977);
			this.radGridViewCollaborators.Text = ReadCsv.SharedLocalizer.GetStringID(976);
			this.radGridViewHelp.Text = ReadCsv.SharedLocalizer[Strings.Action.Help];

			this.radGridViewCollaborators.Columns["Name"].HeaderText = ReadCsv.SharedLocalizer[Strings.Property.Name];
			(this.radGridViewHelp.Columns["Remove"] as GridViewCommandColumn).DefaultText = ReadCsv.SharedLocalizer[Strings.Action.Remove];
			this.radGridViewHelp.Columns["Name"].HeaderText = ReadCsv.SharedLocalizer[Strings.Property.Name];
			this.radGridViewHelp.Columns["Time"].HeaderText = ReadCsv.SharedLocalizer[Strings.Label.Time];
		}

		#endregion Localizable members


		#region Form overrides

		protected override void OnLoad(EventArgs e)
		{
			//mainThreadControl is used to communicate / sync-up events back into ui thread
			mainThreadControl = new System.Windows.Forms.Control(this.Name);
			mainThreadControl.CreateControl();

			this.radGridViewHelp.DataBindingComplete += new GridViewBindingCompleteEventHandler(radGridViewHelp_DataBindingComplete);

			// Binding raises DataBindingComplete, and that handler subscribes to each participant.
			// This is why the handler is attached just above, before binding.
			BindToParticipantList();
			// Sets the help tab count once. After this it is kept current by the property and
			// clear handlers.
			UpdateRadPageViewTitleWithItemCount(radPageViewPageHelp, this.radGridViewHelp.RowCount);

			base.OnLoad(e);
		}

		#endregion Form overrides


		void radGridViewHelp_DataBindingComplete(object sender, GridViewBindingCompleteEventArgs e)
		{
			//get updates from each participant when collaboration or help gets updated
			foreach (Participant participant in participantList.Participants)
			{
				participant.PropertyChanged += new PropertyChangedEventHandler(participant_PropertyChanged);
			}

			//normally this is done initially, but it doesn't get done until after the page has loaded since
			//  have binding complete method anyway, also do it as initialization method
			this.radGridViewCollaborators.BestFitColumns();
		}


		/// <summary>
		/// Respond to changes made to participants or list of participants.
		/// Goal is to minimize the number of times that the grid is updated since slow - hence all the tests to see
		///  if anything needs to be updated.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void participant_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// PropertyChanged may be raised off the UI thread. Invoke blocks the raising thread
			// until the grid update has run on the UI thread.
			mainThreadControl.Invoke(new MethodInvoker((Action)(() =>
			{
				// Bulk toggles and clears set many properties in a row. Each one would refresh the
				// grid, so this waits and the bulk handler refreshes once at the end.
				if (toggleAllCollaboratorsInProgress || removeAllHelpInProgress) return;

				Participant participant = sender as Participant;
				// While a participant is still requesting help, a change to only the request time
				// does not refresh the help grid. A time change that comes with the request flag
				// off still refreshes it.
				if (participant.RequestingHelp && e.PropertyName == "RequestHelpTime") return;

				switch (e.PropertyName)
				{
					case "CanCollaborate":
						ResetGridViewColumnSortFilter(this.radGridViewCollaborators, "CanCollaborate");
						this.radGridViewCollaborators.TableElement.Update(GridUINotifyAction.StateChanged);
						break;
					case "RequestingHelp":
					case "RequestHelpTime":
						ResetGridViewColumnSortFilter(this.radGridViewHelp, "RequestingHelp");
						this.radGridViewHelp.TableElement.Update(GridUINotifyAction.StateChanged);
						UpdateRadPageViewTitleWithItemCount(radPageViewPageHelp, this.radGridViewHelp.RowCount);
						break;
					default:
						System.Console.WriteLine("Unhandled property in collaboration dashboard.");
						break;
				}
			})
			));
		}

		private static void ResetGridViewColumnSortFilter(RadGridView radGridView, string columnName)
		{
			//filter is not prompting column to update - change and set it back
			FilterDescriptor fd = radGridView.Columns[columnName].FilterDescriptor;
			radGridView.Columns[columnName].FilterDescriptor = null;
			radGridView.Columns[columnName].FilterDescriptor = fd;
		}


		/// <summary>
		/// Update the count for number of active members in the tab boxes in the collaborations tool tabs.
		/// </summary>
		/// <param name="radPageView"></param>
		/// <param name="count"></param>
		private void UpdateRadPageViewTitleWithItemCount(RadPageViewPage radPageView, int count)
		{
			string u = radPageView.Text;
			int i;

			if ((i = u.LastIndexOf("(")) != -1)
			{
				// Cuts the old " (n)" suffix so counts do not pile up. The -1 also drops the space
				// before "(". Example: "Help (3)" with count 5 becomes "Help" then "Help (5)". A
				// title with "(" at index 0 would give Substring(0, -1) and throw.
				u = u.Substring(0, i - 1);
			}

			u += " (" + count.ToString() + ")";

			// Only assigns when the text differs, so repeat updates with the same count do not
			// repaint the tab.
			if (u != radPageView.Text)
			{
				radPageView.Text = u;
			}
		}


		private void BindToParticipantList()
		{
			// Both grids share one list instance and differ only by filter.
			BindingList<Participant> participantBindingList = ParticipantList.Participants;
			this.radGridViewCollaborators.DataSource = participantBindingList;
			this.radGridViewHelp.DataSource = participantBindingList;

			participantList.Participants.ListChanged += new ListChangedEventHandler(Participants_ListChanged);
		}

		/// <summary>
		/// Setup method to follow changes participants and changes to options for helping and/or collaborating
		///  so that the collaboration and help grids can be updated accordingly.
		/// </summary>
		void Participants_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				mainThreadControl.Invoke(new MethodInvoker((Action)(() =>
				{
					// e.NewIndex is read later, on the UI thread. It is valid only while no other
					// change to the list has moved items in between.
					Participant participant = participantList.Participants[e.NewIndex];
					AddParticipant(participant);
				})
				));
			}
		}

		/// <summary>
		/// Catch addition of new participants to make sure that new participant can let us know how they 
		///  want to collaboration, help, or other choice like that.
		/// </summary>
		/// <param name="p"></param>
		private void AddParticipant(Participant p)
		{
			p.PropertyChanged += new PropertyChangedEventHandler(participant_PropertyChanged);

			// Only collaborators need their filter refreshed on add. Every add refreshes the help
			// filter, since it is cheap and the new row's RequestingHelp is not checked here.
			if (p.CanCollaborate)
			{
				ResetGridViewColumnSortFilter(this.radGridViewCollaborators, "CanCollaborate");
			}

			ResetGridViewColumnSortFilter(this.radGridViewHelp, "RequestingHelp");
		}

		private void radButtonToggleAllCollaboration_Click(object sender, EventArgs e)
		{
			// Reads the state before the flag is set. Any current collaborator means "remove all",
			// even one who cannot collaborate, and the loop only touches participants with
			// CanCollaborate.
			bool haveCollaborators = HaveCollaborators();
			toggleAllCollaboratorsInProgress = true;
			if (haveCollaborators)
			{
				// switch to turning off collaboration if have at least one collaborator
				foreach (Participant participant in ParticipantList.Participants)
				{
					if (participant.CanCollaborate && participant.IsCollaborating)
					{
						participant.IsCollaborating = false;
					}
				}
			}
			else
			{
				// switch to turning on collaboration if have no one for collaborating
				foreach (Participant participant in ParticipantList.Participants)
				{
					if (participant.CanCollaborate && !participant.IsCollaborating)
					{
						participant.IsCollaborating = true;
					}
				}
			}
			toggleAllCollaboratorsInProgress = false;
			// After the toggle, collaborators exist exactly when there were none before, so the
			// button text flips without a rescan.
			UpdateCollaborationButton(!haveCollaborators);

			ResetGridViewColumnSortFilter(this.radGridViewCollaborators, "CanCollaborate");
			this.radGridViewCollaborators.TableElement.Update(GridUINotifyAction.StateChanged);
		}

		private bool HaveCollaborators()
		{
			bool haveCollaborators = false;

			foreach (Participant participant in ParticipantList.Participants)
			{
				if (participant.IsCollaborating)
				{
					haveCollaborators = true;
					break;
				}
			}

			return haveCollaborators;
		}


		private void UpdateCollaborationButton()
		{
			// Skips the rescan while a bulk toggle is running. The bulk handler sets the button
			// text itself when it ends.
			if (toggleAllCollaboratorsInProgress) return;
			bool haveCollaborators = HaveCollaborators();
			UpdateCollaborationButton(haveCollaborators);
		}

		private void UpdateCollaborationButton(bool haveCollaborators)
		{
			//toggle text on button for toggling status
			if (haveCollaborators)
			{
				this.radButtonToggleAllCollaboration.Text = ReadCsv.SharedLocalizer[Strings.Action.RemoveAll];
			}
			else
			{
				this.radButtonToggleAllCollaboration.Text = ReadCsv.SharedLocalizer[Strings.Action.SelectAll];
			}
		}


		private void radButtonClearAllHelp_Click(object sender, EventArgs e)
		{
			this.radGridViewHelp.SuspendLayout();
			// The flag makes participant_PropertyChanged ignore the per-row RequestingHelp
			// changes, so the grid refreshes once below.
			removeAllHelpInProgress = true;
			foreach (Participant participant in ParticipantList.Participants)
			{
				participant.RequestingHelp = false;
			}
			this.radGridViewHelp.ResumeLayout();
			removeAllHelpInProgress = false;

			ResetGridViewColumnSortFilter(this.radGridViewHelp, "RequestingHelp");
			this.radGridViewHelp.TableElement.Update(GridUINotifyAction.StateChanged);
			UpdateRadPageViewTitleWithItemCount(radPageViewPageHelp, this.radGridViewHelp.RowCount);
			// Listeners are told only after the grid and tab count reflect the cleared queue.
			OnClearAllHelp();
		}

		public event EventHandler AllHelpCleared;
		private void OnClearAllHelp()
		{
			if (AllHelpCleared != null)
				AllHelpCleared(this, EventArgs.Empty);
		}

		private void radGridViewCollaborators_ValueChanged(object sender, EventArgs e)
		{
			if (toggleAllCollaboratorsInProgress || removeAllHelpInProgress) return;

			RadCheckBoxEditor editor = sender as RadCheckBoxEditor;
			if (editor != null)
			{
				if (this.radGridViewCollaborators.CurrentColumn.Name == "IsCollaborating")
				{
					// Commits the checkbox at once so IsCollaborating is written to the
					// participant before the button text is worked out.
					this.radGridViewCollaborators.EndEdit();

					UpdateCollaborationButton();
				}
			}
		}

		private void radGridViewHelp_CommandCellClick(object sender, EventArgs e)
		{
			GridCommandCellElement radButtonCommandCellElement = sender as GridCommandCellElement;
			int rowIndex = radButtonCommandCellElement.RowIndex;

			// Clearing the flag drops the row through the filter. The participant itself stays in
			// the shared list.
			Participant participant = radButtonCommandCellElement.RowInfo.DataBoundItem as Participant;
			participant.RequestingHelp = false;

			ResetGridViewColumnSortFilter(this.radGridViewHelp, "RequestingHelp");
		}

	}
}
