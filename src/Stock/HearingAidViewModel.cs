/*
 * View model for a stock hearing aid. Its Model is built lazily from ModelNumber and Serial
 * through HearingAidModelFactory. Setting either property throws away a model that was already
 * built, so the next read builds a new one from the current values.
 */
using DORRAVEL.Models.Device;
using System;

namespace DORRAVEL.Models.Stock
{
    public class HearingAidViewModel
    {
        private string serial;
        private int modelNumber;

        private Lazy<IModel> lazyModel;

        public HearingAidViewModel()
        {
            ResetLazyModel();
        }

        private void ResetLazyModel()
        {
            // The Lazy is replaced only when none exists or it has already produced a value. A
            // pending Lazy reads ModelNumber and Serial when it is first evaluated, so it already
            // sees the new values and can be kept.
            if (lazyModel?.IsValueCreated ?? true)
            {
                lazyModel = new Lazy<IModel>(() => HearingAidModelFactory.GetModelFromBasicInfo(ModelNumber, Serial));
            }
        }

        public int HearingAidID { get; set; }
        public string Serial
        {
            get => serial;
            set
            {
                serial = value;
                ResetLazyModel();
            }
        }
        /// <summary>
        /// The first read calls the factory. ModelTitle reads this value and falls back to
        /// Unknown's name when it is null.
        /// </summary>
        public IModel Model => lazyModel.Value;
        public int ModelNumber {
            get => modelNumber;
            set
            {
                modelNumber = value;
                ResetLazyModel();
            }
        }
        public string Side { get; set; }
        public string TubeSize { get; set; }
        public HearingAidLogViewModel LastLog { get; set; }
        public string ModelTitle => Model?.MarketingModel.ToString() ?? MarketingModel.Unknown.ToString();

        public string Colour { get; set; }
        public DateTime? WarrantyEndDate { get; set; }
        public ContactViewModel Person { get; set; }
        public string CurrentStatus { get; set; }
        public string[] PossibleActions { get; set; }
        public HearingAidTransitViewModel[] Transits { get; set; }
        public bool IsLocationCompatible { get; set; }
        public bool Flagged { get; set; }
    }
}
