/*
 * Drives the modal tree-configuration window. The constructor subscribes to TreeNodesChangeEvent,
 * creates the OK and Cancel commands and sets up the view. ShowView rebinds the tree nodes,
 * assigns the owner and shows the window modally. It then returns ShowResult, which CloseWindow
 * sets just before closing the view.
 */
using System;
using System.Windows;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.Common.UI;
using MideLia.Revit.WPFStyles.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
	public class MainTreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
	{
		private TreeViewModel _treeViewModel;

		private IEventAggregator _eventAggregator;
		
		private IViewInitializer _viewInitializer;

		/// <summary>
		/// If this is set before ShowView, it replaces the owner assigned by
		/// RevitOwnerWindowHandler.
		/// </summary>
		public Window Owner;

		public MainTreeViewModel(TreeConfigMainWindow treeView, TreeViewModel treeViewModel,
			TreeConfigurationSelectionViewModel configurationSelectionViewModel, IViewInitializer viewInitializer,
			IEventAggregator eventAggregator) :
			base(treeView)
		{
			_treeViewModel = treeViewModel;
			ConfigurationSelectionViewModel = configurationSelectionViewModel;
			_eventAggregator = eventAggregator;
			_viewInitializer = viewInitializer;

			Initialize();
		}

		public TreeConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; private set; }

		public RelayCommand InsertDimensionCommand { get; private set; }

		public RelayCommand ExitViewCommand { get; private set; }

		private void ExecuteInsertDimensionCommand(object parameter)
		{
			CloseView(true);
		}

		private void ExecuteExitViewCommand(object obj)
		{
			CloseView(false);
		}

		public override bool ShowView()
		{
			UpdateNodes();
			
			RevitOwnerWindowHandler.SetOwner(View);

			// This check runs after SetOwner, so an explicit Owner takes precedence over the Revit
			// owner.
			if (Owner != null)
			{
				View.Owner = Owner;
			}

			// ShowDialog blocks until the window closes, so the ShowResult returned below reflects
			// how it was closed.
			View.ShowDialog();

			return ShowResult;
		}

		private void UpdateNodes()
		{
			View.BindCurrentConfig(_treeViewModel.TreeNodeViewModel);
		}

		private void CloseWindow(bool result)
		{
			// The result is stored before the window closes, so ShowView can read it once
			// ShowDialog returns.
			ShowResult = result;
			View.Close();
		}

		private void Initialize()
		{
			SubscribeEvents();
			InitializeHanlders();
			InitializeCommands();
			InitializeView();
		}

		private void SubscribeEvents()
		{
			// The current config is rebound whenever the tree nodes change, not only when the
			// window is shown.
			_eventAggregator.GetEvent<TreeNodesChangeEvent>().Subscribe(UpdateNodes);
		}

		private void InitializeHanlders()
		{
		}

		private void InitializeCommands()
		{
			InsertDimensionCommand = new RelayCommand(ExecuteInsertDimensionCommand);

			ExitViewCommand = new RelayCommand(ExecuteExitViewCommand);
		}

		private void InitializeView()
		{
			// CloseWindow is attached to the base class's Close event, and that is where
			// ShowResult gets set.
			Close += CloseWindow;
			
			_viewInitializer.InitializeView(View);
			
			// The list box is made both a drag source and a drop target, so its items can be
			// dragged and dropped within it.
			GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(View.listBox, true);
			GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(View.listBox, true);
			View.listboxHeader.Text = "Dimension Lines by Priority";
			View.listboxHeader.Visibility = Visibility.Visible;

			View.Title = "Smart Dimensions Configurations";
			InitializeViewCommands();
		}

		private void InitializeViewCommands()

		{
			View.buttonOk.Command = InsertDimensionCommand;
			View.buttonCancel.Command = ExitViewCommand;
		}
	}
}
