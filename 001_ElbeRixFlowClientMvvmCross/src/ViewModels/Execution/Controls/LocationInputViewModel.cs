/*
 * Fills a location input from the device position and keeps the text value, the parsed coordinates
 * and the model in step. The constructor copies the prompt, failure text, AllowFailure and any
 * saved value, then requests GPS permission on the main thread. Once permission is granted,
 * StartLocationTask marks the control as updating, awaits one location fix and clears the flag.
 * Values are "lat, long" text, formatted and parsed with the en-GB culture so the decimal
 * separator is "." whatever the device culture. The ModelValue setter is where Coordinates, the
 * model value and the dependent notifications are updated together.
 */
using System;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Location;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime;
using System.Threading.Tasks;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Framework;
using System.Globalization;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class LocationInputViewModel : InputControlViewModelBase<string>
    {
        private string failureText;

		public new ElbeRix.Flow.Engine.Runtime.UI.LocationInputItem Model { get { return (ElbeRix.Flow.Engine.Runtime.UI.LocationInputItem)base.Model; } }

        public LocationInputViewModel(ElbeRix.Flow.Engine.Runtime.UI.LocationInputItem model, StepViewModelBase container) : base(model, container)
        {
            this.Text = model.Prompt;
            this.FailureText = model.FailureText;
			this.AllowFailure = model.AllowFailure;
			Value = model.Value;

            // Called last, so the saved value is already set and is shown until a new fix replaces
            // it.
            AskForPermissions();
        }

        public void AskForPermissions()
        {
            var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            dispatcher.RequestMainThreadAction(async () =>
                {
                    // StartLocationTask is passed as the callback to run once the GPS permission
                    // is ensured.
                    await Mvx.Resolve<IPermissionsService>().EnsurePermission(
                        new[] { FlowPermission.GPS },
                        StartLocationTask);
                });
        }

        private void StartLocationTask()
        {
            var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
            dispatcher.RequestMainThreadAction(async () =>
                {
                    // DisplayText shows the acquiring text while isUpdating is set.
                    isUpdating = true;
                    RaisePropertyChanged(() => DisplayText);

                    try
                    {
                        // Any exception from the lookup is caught and dropped below, so Value
                        // keeps whatever it held before.
                        await GetLocation();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Cleared even if GetLocation throws, so the acquiring text does not
                        // remain shown.
                        isUpdating = false;
                        RaisePropertyChanged(() => DisplayText);
                    }
                });
        }

        private async Task GetLocation()
        {
            var service = Mvx.Resolve<ILocationService>();
            // When the service returns null, Value becomes empty and DisplayText falls back to
            // FailureText.
            var location = await service.GetCurrentLocationOrNull(5 * 1000);

            if (location != null)
            {
                // Latitude 51.5 and longitude -0.12 give "51.5, -0.12", the form that the
                // ModelValue setter splits on the comma.
                Value = location.Coordinates.Latitude.ToString(new CultureInfo("en-GB")) + ", " +
                        location.Coordinates.Longitude.ToString(new CultureInfo("en-GB"));
            }
            else
            {
                Value = string.Empty;
            }
        }

        /// <summary>
        /// Waits in 1000 ms steps while the service reports IsRunning, then requests a fresh
        /// location and formats it the same way GetLocation does. It does not set the updating
        /// flag, so DisplayText keeps showing the current value in the meantime.
        /// </summary>
        public async Task UpdateLocation()
        {
            var service = Mvx.Resolve<ILocationService>();
            while (service.IsRunning)
            {
                await Task.Delay(1000);
            }
            var location = await service.GetCurrentLocationOrNull(5 * 1000);
            if (location != null)
            {
                Value = location.Coordinates.Latitude.ToString(new CultureInfo("en-GB")) + ", " +
                        location.Coordinates.Longitude.ToString(new CultureInfo("en-GB"));
            }
            else
            {
                Value = string.Empty;
            }
        }

		public string Text { get; private set; }

        /// <summary>
        /// The GPS failure text defaults to "GPS Error".
        /// </summary>
        public string FailureText
        {
            get
            {
                if (string.IsNullOrEmpty(this.failureText)) return "GPS Error";
                return failureText;
            }
            set { this.failureText = value; }
        }

        /// <summary>
        /// If true, GPS failures are allowed. Defaults to false.
        /// </summary>
        public bool AllowFailure { get; set; }

        #region Converters

        private string MakeDegrees(string coords)
        {
            if (coords == null) throw new ProgrammerSanityException(coords);
            if (!coords.Contains(","))
                throw new ArgumentException("Coords must be in format lat, long");

            double lat = double.Parse(coords.Split(',')[0].Trim());
            double lon = double.Parse(coords.Split(',')[1].Trim());

            return string.Format("{0}, {1}", ToDegrees(lat), ToDegrees(lon));
        }

        private string ToDegrees(double coord)
        {
            int secs = (int)Math.Round(coord * 3600);
            int degrees = secs / 3600;
            secs = Math.Abs(secs % 3600);
            int mins = secs / 60;
            secs = secs % 60;
            return string.Format(@"{0}° {1}' {2}""", degrees, mins, secs);
        }
        #endregion

        private MvxCoordinates coordinates;
        /// <summary>
        /// The parsed form of Value; null when Value is empty.
        /// </summary>
        public MvxCoordinates Coordinates
        {
            get { return coordinates; }
            set
            {
                coordinates = value;
                RaisePropertyChanged(() => Coordinates);
            }
        }

        /// <summary>
        /// Order of precedence: the acquiring text while updating, then the value, then
        /// FailureText, which itself falls back to "GPS Error" when unset.
        /// </summary>
        public string DisplayText
        {
            get
            {
                if (isUpdating)
                {
                    return "Acquiring position...";
                }

                if (!string.IsNullOrEmpty(Value))
                {
                    return Value;
                }

                return FailureText;
            }
        }

        protected override string ModelValue
        {
            get { return value; }
            set
            {
                this.value = value;

                if (!string.IsNullOrEmpty(value))
                {
                    // "51.5, -0.12" splits into latitude 51.5 and longitude -0.12. An empty or
                    // null value clears Coordinates instead of being parsed.
                    var lat = double.Parse(value.Split(',')[0].Trim(), new System.Globalization.CultureInfo("en-GB"));
                    var lng = double.Parse(value.Split(',')[1].Trim(), new System.Globalization.CultureInfo("en-GB"));
                    Coordinates = new MvxCoordinates { Latitude = lat, Longitude = lng };
                }
                else
                {
                    Coordinates = null;
                }

                // The model receives the raw text, not the parsed coordinates.
                Model.Value = value;

                RaisePropertyChanged(() => Value);
                RaisePropertyChanged(() => DisplayText);
                RaisePropertyChanged(() => IsComplete);

                RaisePropertyChanged("ModelValue");
                RaisePropertyChanged("IsAcceptable");
            }
        }

        public bool IsComplete
        {
            get
            {
                // True once any position text is held, or at all times when AllowFailure lets the
                // step finish without a fix.
                return !string.IsNullOrEmpty(Value) || AllowFailure;
            }
        }

        public void SetModelValue(string modelValue)
        {
            ModelValue = modelValue;
        }

        /// <summary>
        /// Set and cleared only inside StartLocationTask's main-thread action.
        /// </summary>
        private bool isUpdating;
        private string value;
	}
}
