/*
 * Keeps stored dimension groups in step with the model by deleting, re-creating or inserting
 * groups of dimensions and text notes. The ID strings from _elementRepository are GUIDs that key a
 * group in both the dimensions and the text-notes repository. Each update path ends in the private
 * Update. That method deletes the group's dimensions and notes and reloads its elements, either
 * the saved element IDs or the whole view. It then calls Insert, which measures them with the
 * configuration and persists both kinds of output under the ID that SaveDimensions returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CollectionExtensions;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.Common.Messaging;
using MideLia.Revit.FramingDimensioning.Common.Selectors;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Manager
{
	public class DimensionManager
	{
		/// <summary>
		/// Yields the GUID strings of the chosen groups, and Guid.Parse throws on a malformed
		/// string.
		/// </summary>
		private IGetRepositoryWithMaybe<string> _elementRepository;
		private IRepository<DimensionGroup> _dimensionsRepository;
		private IRepository<DimensionGroup> _textNotesRepository;
		private IMessenger _messenger;

		public DimensionManager(IGetRepositoryWithMaybe<string> elementRepository,
		                        IRepository<DimensionGroup> dimensionsRepository,
		                        IRepository<DimensionGroup> textNotesRepository,
		                        IMessenger messenger)
		{
			_elementRepository = elementRepository;
			_dimensionsRepository = dimensionsRepository;
			_textNotesRepository = textNotesRepository;
			_messenger = messenger;
		}

		public void Delete()
		{
			// Dimensions and text notes are deleted under the same GUID, so the two repositories
			// stay paired by one key.
			foreach (string elementIdStr in _elementRepository.Get())
			{
				_dimensionsRepository.Delete(Guid.Parse(elementIdStr));
				_textNotesRepository.Delete(Guid.Parse(elementIdStr));
			}
		}

		public void Update(IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository,
		                   ElementMeasurerGeneric elementMeasurerGeneric,
		                   IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			foreach (string elementIdStr in _elementRepository.Get())
			{
				// Parsing and formatting again normalizes the key, so an uppercase or braced GUID
				// string becomes the lowercase hyphenated form before lookup. A group not found in
				// the repository is skipped, because Do does nothing on an empty Maybe.
				_dimensionsRepository.Get(Guid.Parse(elementIdStr).ToString()).Do(dg =>
				{
					// An empty ConfigID means no configuration was recorded; return leaves only
					// this lambda, so the loop goes on with the next ID.
					if (dg.ConfigID == Guid.Empty)
					{
						_messenger.ShowMessage("Dimension doesn't have any configuration.", "Not found");
						return;
					}

					Update(dg, measureConfigRepository, elementMeasurerGeneric, elementMeasureFactory);
				});
			}
		}

		/// <summary>
		/// Unlike the overload above, applies the one given configuration to every chosen group
		/// without checking ConfigID.
		/// </summary>
		public void Update(MeasureConfiguration measureConfig,
		                   ElementMeasurerGeneric elementMeasurerGeneric,
		                   IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			foreach (string elementIdStr in _elementRepository.Get())
			{
				_dimensionsRepository.Get(Guid.Parse(elementIdStr).ToString()).Do(dg =>
														{
															Update(dg, measureConfig, elementMeasurerGeneric, elementMeasureFactory);
														});
			}
		}

		/// <summary>
		/// Re-creates every stored group, not only the ones named in _elementRepository.
		/// </summary>
		public void UpdateAll(IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository,
		                      ElementMeasurerGeneric elementMeasurerGeneric,
		                      IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			foreach (DimensionGroup dimensionGroup in _dimensionsRepository.Get())
			{
				Update(dimensionGroup,
				       measureConfigRepository,
				       elementMeasurerGeneric,
				       elementMeasureFactory);
			}
		}

		private void Update(DimensionGroup dimensionGroup,
		                    IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository,
		                    ElementMeasurerGeneric elementMeasurerGeneric,
		                    IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			// The configuration is looked up by ConfigName, not by ConfigID.
			var measureConfigMaybe = measureConfigRepository.Get(dimensionGroup.ConfigName);
			if (!measureConfigMaybe.HasValue)
			{
				_messenger.ShowMessage(string.Format("Configuration \"{0}\" does not exist anymore.", dimensionGroup.ConfigName),
				                      "Not found");
			}

			// When the name is missing, only the message is shown and the group stays as it was.
			measureConfigMaybe.Do(config => { Update(dimensionGroup, config, elementMeasurerGeneric, elementMeasureFactory); });
		}

		private void Update(DimensionGroup dimensionGroup,
		                    MeasureConfiguration config,
		                    ElementMeasurerGeneric elementMeasurerGeneric,
		                    IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			// The old dimensions and text notes are deleted first, so the re-measured group does
			// not sit beside its stale copy.
			_dimensionsRepository.Delete(dimensionGroup.ID);
			_textNotesRepository.Delete(dimensionGroup.ID);

			// A group with element IDs is reloaded from the document, and deleted elements are
			// skipped. A group without IDs is measured again from whatever the view holds now.
			var selectionByElements = (dimensionGroup.Elements.Count > 0);
			var viewProvider = elementMeasurerGeneric.ViewProvider;

			var elements = selectionByElements ? this.LoadElementsFromDocument(dimensionGroup.Elements, viewProvider) : LoadElementsFromView(viewProvider);
			Insert(elements, selectionByElements, config, elementMeasurerGeneric, elementMeasureFactory);
		}

		/// <summary>
		/// Measures the elements with the configuration, or the whole view when none are given, and
		/// saves the dimensions and text notes as a new group; returns the group's ID.
		/// </summary>
		public Guid Insert(IList<Element> elements,
		                   MeasureConfiguration config,
		                   ElementMeasurerGeneric elementMeasurerGeneric,
		                   IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			// An empty list means the whole view. For example, 0 elements makes
			// selectionByElements false, every element ElementsSelectorFromView returns is
			// measured, and no element IDs are saved.
			var selectionByElements = elements.Count > 0;
			return Insert(selectionByElements ? elements : LoadElementsFromView(elementMeasurerGeneric.ViewProvider), selectionByElements,
			              config, elementMeasurerGeneric, elementMeasureFactory);
		}

		private Guid Insert(IEnumerable<Element> elements,
		                    bool selectionByElements,
		                    MeasureConfiguration config,
		                    ElementMeasurerGeneric elementMeasurerGeneric,
		                    IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
		{
			var measurementManagerFactory = new MeasurementManagerFactoryByConfig(elementMeasurerGeneric.ViewProvider);
			IList<TextNote> extraNotes;
			// MeasureElements returns the dimensions and, through the out parameter, extra text
			// notes; both are persisted below.
			var dimensions = elementMeasurerGeneric.MeasureElements(elements, elementMeasureFactory.Create(config), measurementManagerFactory.Create(config.Settings), out extraNotes, true);
			var reportDimensionsPersister = new DimensionPersister(config, _dimensionsRepository);
			// Integer element IDs are stored only for a selection-based group; a whole-view group
			// gets an empty sequence.
			var groupId = reportDimensionsPersister.SaveDimensions(dimensions, selectionByElements ? elements.Select(e => e.Id.IntegerValue) : Enumerable.Empty<int>(), selectionByElements);

			var cornerTextNotesPersister = new TextNotesPersister(config, _textNotesRepository);
			// The notes are saved under the groupId from SaveDimensions, which lets Delete later
			// remove both kinds with one ID.
			cornerTextNotesPersister.Save(extraNotes, selectionByElements ? elements.Select(e => e.Id.IntegerValue) : Enumerable.Empty<int>(), selectionByElements, groupId);
			return groupId;
		}

		private IEnumerable<Element> LoadElementsFromDocument(IEnumerable<int> elementIds, MideLia.Common.ValueProviders.Interfaces.IProvider<View> viewProvider)
		{
			// Elements are resolved in the document of the view the provider returns, and IDs that
			// no longer resolve are dropped.
			var doc = viewProvider.Provide().Document;

			foreach (var elementId in elementIds)
			{
				var element = doc.GetElement(new ElementId(elementId));
				if (element != null)
					yield return element;
			}
		}

		private IEnumerable<Element> LoadElementsFromView(MideLia.Common.ValueProviders.Interfaces.IProvider<View> viewProvider)
		{
			// The selector chooses the view's elements, which are measured when a group has no
			// saved selection.
			var selector = new ElementsSelectorFromView(viewProvider);
			return selector.Get();
		}

	}
}
