/*
 * Holds the arrow and circle markers drawn over a photo and handles adding, selecting, moving,
 * scaling and rotating them, with undo support for adding and selecting. LoadData must run before
 * the editing methods, because it fills Overlays from PhotoOverlayLogic, building one model per
 * stored overlay numbered by position. Adding and selecting go through
 * HistoryTransactionManagerHelper.Do as paired add and undo actions, while move, scale and rotate
 * change the models directly and only set _OverlaysChanged. Save converts each model back with
 * ToImageOverlay and writes the list only when that flag is set. CurrentlyEdited tracks the
 * selected model, and its setter keeps the models' IsSelected flags in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WellaVik.Common;
using WellaVik.Common.Drawings;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media
{
    public class PhotoOverlayCanvasViewModel : ViewModelBase
    {
        #region Fields

        MediaFileViewModelBase.ConstructorArg _Arg;

        /// <summary>
        /// Backing field for CurrentlyEdited; write it through the property so the models'
        /// IsSelected flags stay consistent.
        /// </summary>
        PhotoOverlayModelBase _CurrentlyEdited;

        /// <summary>
        /// Holds the list from the last load, or an empty list after OnTurnToNew;
        /// CreatePhotoOverlayModel reads its count to decide whether index badges show.
        /// </summary>
        IList<PhotoOverlay> _PhotoOverlayList;
        /// <summary>
        /// Set by add, move, scale and rotate but not by selection or undo, and nothing here clears
        /// it; Save writes only while it is true.
        /// </summary>
        bool _OverlaysChanged;

        #endregion //Fields

        #region Constructors

        public PhotoOverlayCanvasViewModel(MediaFileViewModelBase.ConstructorArg arg)
            : base(null, null)
        {
            _Arg = arg;
            HistoryTransactionManager = new HistoryTransactionManager();
        }

        #endregion //Constructors

        #region Properties

        public bool IsReadonly => _Arg.IsReadonly;
        public ObservableCollection<PhotoOverlayModelBase> Overlays { get; private set; }
        public RectangleF OverlayClipRect { get; set; }

        public HistoryTransactionManager HistoryTransactionManager { get; set; }

        public PhotoOverlayModelBase CurrentlyEdited
        {
            get => _CurrentlyEdited;

            private set
            {
                // Clears IsSelected on the old model before setting it on the new one, so through
                // this property at most one model is marked selected.
                if (_CurrentlyEdited == value) return;

                if (_CurrentlyEdited != null)
                {
                    _CurrentlyEdited.IsSelected = false;
                }

                _CurrentlyEdited = value;

                if (_CurrentlyEdited != null)
                {
                    _CurrentlyEdited.IsSelected = true;
                }

                OnPropertyChanged(nameof(CurrentlyEdited));
            }
        }

        #endregion //Properties

        #region Methods

        internal void LoadData(int mediaFileId)
        {
            _PhotoOverlayList = PhotoOverlayLogic.GetForMediFile(mediaFileId);

            // Select with an index numbers the models in stored order starting at 0. They are
            // created before Overlays is assigned, which is why CreatePhotoOverlayModel reads
            // _PhotoOverlayList and never Overlays.
            Overlays = new ObservableCollection<PhotoOverlayModelBase>(_PhotoOverlayList.Select((x, i) =>
                 CreatePhotoOverlayModel(x, i)));
        }

        PhotoOverlayModelBase CreatePhotoOverlayModel(PhotoOverlay imageOverlay, int index)
        {
            if (imageOverlay == null) throw new ArgumentNullException(nameof(imageOverlay));

            PhotoOverlayModelBase imageOverlayModel = null;

            // Only the Arrow and Circle types map to models; any other type leaves the model null,
            // and the check below throws.
            if (imageOverlay.Type == PhotoOverlayType.Arrow)
            {
                imageOverlayModel = new ArrowOverlayModel(this, index, imageOverlay);
            }
            else if (imageOverlay.Type == PhotoOverlayType.Circle)
            {
                imageOverlayModel = new CircleOverlayModel(this, index, imageOverlay);
            }

            if (imageOverlayModel == null)
                throw new InvalidOperationException($"{imageOverlay.GetType()}  overlay not suported");

            // Badges show only when there is more than one overlay: a single stored overlay loads
            // with ShowIndex false, and two or more load with true.
            imageOverlayModel.ShowIndex = _PhotoOverlayList.Count > 1;

            return imageOverlayModel;
        }

        /// <summary>
        /// Read-only models throw before anything is recorded, so the history and the list stay
        /// unchanged.
        /// </summary>
        void AddNewOverLay(PhotoOverlayModelBase newItem)
        {
            if (IsReadonly)
                throw new InvalidOperationException("Can not add an overlay on readonly model");

            HistoryTransactionManager.CommitTransaction();

            // The anonymous parameter captures the selection as it was before the add, so the undo
            // action can restore it.
            HistoryTransactionManagerHelper.Do(HistoryTransactionManager,
                parameter: new
                {
                    PrevioslyEdited = CurrentlyEdited,
                    NewItem = newItem,
                },
                add: parameter =>
                {
                    // When the list is about to grow from one overlay to two, the existing
                    // overlay's badge is turned on; the new item's badge is set after it is added.
                    if (Overlays.Count == 1)
                    {
                        Overlays[0].ShowIndex = true;
                    }

                    CurrentlyEdited = parameter.NewItem;
                    // The Contains guard keeps a repeated run of this action from adding the same
                    // item twice.
                    if (!Overlays.Contains(parameter.NewItem))
                    {
                        Overlays.Add(parameter.NewItem);
                    }
                    // newItem is the same object as parameter.NewItem; once there are two or more
                    // overlays, its badge shows.
                    newItem.ShowIndex = Overlays.Count > 1;
                },
                unDo: parameter =>
                {
                    // Undo restores the prior selection before removing the item, then hides the
                    // badge of the one overlay left, if only one remains.
                    CurrentlyEdited = parameter.PrevioslyEdited;
                    Overlays.Remove(parameter.NewItem);

                    if (Overlays.Count == 1)
                    {
                        Overlays[0].ShowIndex = false;
                    }
                });
        }

        internal void Save(int mediaFileId)
        {
            // Overlays is null only before LoadData, and there is nothing to save then.
            if (Overlays == null) return;

            // Every model is converted even when nothing changed; the list is written only when
            // _OverlaysChanged is set.
            var newImageOverlaList = Overlays.Select(x => x.ToImageOverlay()).ToList();

            if (_OverlaysChanged)
            {
                PhotoOverlayLogic.Save(mediaFileId, newImageOverlaList);
            }
        }

        public void SelectOverlay(PhotoOverlayModelBase overlayModel)
        {
            // Reselecting the current model records no history step.
            if (CurrentlyEdited == overlayModel) return;

            HistoryTransactionManagerHelper.Do(HistoryTransactionManager,
                parameter: new
                {
                    PrevioslyEdited = CurrentlyEdited,
                    NewEdited = overlayModel,
                },
                add: parameter =>
                {
                    CurrentlyEdited = parameter.NewEdited;
                },
                unDo: parameter =>
                {
                    CurrentlyEdited = parameter.PrevioslyEdited;
                });
        }

        public void MoveCurrentlyEditedOverlay(float xOffset, float yOffset)
        {
            // Read-only mode is enforced by throwing, while a missing selection is ignored
            // silently.
            if (IsReadonly) throw new InvalidOperationException("Model is readonly");

            if (CurrentlyEdited == null) return;

            CurrentlyEdited.Move(xOffset, yOffset);

            _OverlaysChanged = true;
        }

        public void ScaleCurrentlyEditedOverlay(float scaleFactor)
        {
            // Same rules as moving: read-only throws, and no selection does nothing.
            if (IsReadonly) throw new InvalidOperationException("Model is readonly");

            if (CurrentlyEdited == null) return;

            CurrentlyEdited.Scale(scaleFactor);

            _OverlaysChanged = true;
        }

        public void AddNewArrow(PointF point)
        {
            // The new model's index is the current count, so it numbers after the existing ones;
            // with two overlays, the new arrow gets index 2. The read-only check happens in
            // AddNewOverLay.
            ArrowOverlayModel newItem = new ArrowOverlayModel(this, Overlays.Count, point, 0);

            AddNewOverLay(newItem);

            _OverlaysChanged = true;
        }

        public void AddNewCircle(PointF point)
        {
            // Numbered like a new arrow: its index is the current count, and AddNewOverLay rejects
            // it on a read-only model.
            CircleOverlayModel newItem = new CircleOverlayModel(this, Overlays.Count, point, 0);

            AddNewOverLay(newItem);

            _OverlaysChanged = true;
        }

        public void RotateOverlays(float oldImageWidth, float oldImageHeight, float newImageWidth, float newImageHeight)
        {
            foreach (var model in Overlays)
            {
                var isArrow = model is ArrowOverlayModel;

                // Any model that is not an arrow is cast to CircleOverlayModel, matching the two
                // types CreatePhotoOverlayModel builds.
                var point = model is ArrowOverlayModel ? ((ArrowOverlayModel)model).ArrowPoint : ((CircleOverlayModel)model).CenterPoint;

                var x = point.X;
                var y = point.Y;

                // Maps positions for a quarter turn clockwise, scaled to the new size. For an
                // image of 400 by 300 turned to 300 by 400, point (100, 50) gives nx =
                // (300-50)*300/300 = 250 and ny = 100*400/400 = 100, and the top-left corner (0,
                // 0) moves to (300, 0).
                var nx = ((oldImageHeight - y) * newImageWidth) / oldImageHeight;
                var ny = (x * newImageHeight) / oldImageWidth;

                if (isArrow)
                {
                    ((ArrowOverlayModel)model).ArrowPoint = new PointF(nx, ny);
                }
                else
                {
                    ((CircleOverlayModel)model).CenterPoint = new PointF(nx, ny);
                }
            }

            // Selection and history are both cleared, so no undo can act across the rotation.
            CurrentlyEdited = null;
            HistoryTransactionManager.ClearCommandStack();

            _OverlaysChanged = true;
        }

        /// <summary>
        /// Resets for a new photo: empty stored list, empty clip rect, no selection, no history and
        /// no overlays, while _OverlaysChanged keeps its value.
        /// </summary>
        internal void OnTurnToNew()
        {
            _PhotoOverlayList = new List<PhotoOverlay>();
            OverlayClipRect = RectangleF.Empty;
            CurrentlyEdited = null;
            HistoryTransactionManager.ClearCommandStack();
            // Requires Overlays to be loaded already, because it is null before LoadData.
            Overlays.Clear();
        }

        #endregion //Methods
    }
}
