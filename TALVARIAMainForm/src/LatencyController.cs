/*
 * Captures audio from up to two named input devices through NAudio at 16 kHz mono, keeping both
 * capture objects and the start/stop flags as static state shared by every caller.
 * startRecordingOnDevice rebuilds both streams, then walks every wave-in device index and lets
 * startStreamWithId bind and start each stream whose requested name matches that index.
 * recordingAlreadyStopped gates restarts: it becomes false once a stream starts and true again
 * only when NAudio raises RecordingStopped, so a start call made before that event is ignored.
 * stopRecordingOnDevice stops, disposes and clears each stream that exists.
 */
using log4net;
using NAudio.Wave;
using System;
using System.Reflection;

namespace TALVARIAMainForm
{

    public class LatencyController
    {

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Primary and secondary capture objects, replaced on each start that passes the restart
        /// guard and set to null by stopRecordingOnDevice after a clean stop.
        /// </summary>
        private static WaveInEvent sourceStream = null;
        private static WaveInEvent sourceStreamSecondary = null;
        /// <summary>
        /// Written in this class only: false once a start is requested, true once a stop is
        /// requested.
        /// </summary>
        public static bool applyStopRecording = true;
        /// <summary>
        /// Starts true so the first start proceeds; set false when a stream starts recording and
        /// back to true by the RecordingStopped handler attached in startStreamWithId.
        /// </summary>
        public static bool recordingAlreadyStopped = true;

        public static void startRecordingOnDevice(string device, string secondaryDevice)
        {
            log.Info("startRecordingOnDevices " + device + " and " + secondaryDevice + ".");
            applyStopRecording = false;
            // A start requested while capture still counts as running returns here and leaves the
            // existing streams untouched.
            if (!LatencyController.recordingAlreadyStopped)
            {
                log.Info("startRecordingOnDevice => recording already started: do nothing");
                return;
            }

            try
            {
                int outRate = 16000;
                int channels = 1;
                // The previous instances are disposed first so their devices are released before
                // new ones are opened.
                sourceStream?.Dispose();
                sourceStreamSecondary?.Dispose();
                sourceStream = new WaveInEvent();
                sourceStream.WaveFormat = new WaveFormat(outRate, channels);

                sourceStreamSecondary = new WaveInEvent();
                sourceStreamSecondary.WaveFormat = new WaveFormat(outRate, channels);


                // Each index is offered to both streams, so one device ends up bound to both when
                // both requested names match it.
                int waveInDevices = WaveIn.DeviceCount;
                for (int waveInDevice = 0; waveInDevice < waveInDevices; waveInDevice++)
                {
                    startStreamWithId(device, sourceStream, waveInDevice);
                    startStreamWithId(secondaryDevice, sourceStreamSecondary, waveInDevice);
                }
            }
            catch (Exception ex)
            {
                // A null device name makes startStreamWithId throw on device.Length; that is
                // caught and logged here, and the remaining indices are not tried.
                log.Error("Exception  --> " + ex.Message);
            }
        }

        /// <summary>
        /// Binds the stream to this index only if the requested name is non-empty and starts with
        /// the reported product name, e.g. "USB Headset Microphone" matches a product name "USB
        /// Headset".
        /// </summary>
        private static void startStreamWithId(string device, WaveInEvent source, int waveInDevice)
        {
            WaveInCapabilities deviceInfo = WaveIn.GetCapabilities(waveInDevice);

            if (device.Length > 0 && device.StartsWith(deviceInfo.ProductName))
            {
                log.Info(string.Format("Device {0}: {1}, {2} channels", waveInDevice, deviceInfo.ProductName, deviceInfo.Channels));
                source.DeviceNumber = waveInDevice;
                try
                {
                    // Attached before StartRecording so that any later stop is seen; it marks
                    // capture as stopped whichever stream raised it.
                    source.RecordingStopped += (s, a) =>
                    {
                        log.Info("RecordingStopped on " + device);
                        LatencyController.recordingAlreadyStopped = true;
                    };
                    log.Info("sourceStream .DeviceNumber --> " + source.DeviceNumber);
                    source.StartRecording();
                    // Reached only if StartRecording did not throw.
                    LatencyController.recordingAlreadyStopped = false;
                    log.Info("startRecordingFromDevices:sourceStream --> Started on " + device);
                }
                catch (NAudio.MmException ex)
                {
                    log.Error("sourceStream.StartRecording : NAudio.MmException on device " + device + " --> " + ex.Message);
                    source.Dispose();
                    source = null;
                }
                catch (InvalidOperationException ex)
                {
                    log.Error("sourceStream.StartRecording : System.InvalidOperationException on device " + device + " --> " + ex.Message);
                    // we are receiving this error when the microphone is occupied by another application (possibly the speaker is also occupied by another application)
                    // this is the  "wasapi error: 0x889" which you can find if you search on google 
                }
                catch (Exception ex)
                {
                    log.Error("sourceStream.StartRecording : Exception on device " + device + " --> " + ex.Message);
                    source.Dispose();
                    source = null;
                }
            }
        }

        public static void stopRecordingOnDevice()
        {
            log.Info("stopRecordingOnDevice");
            // The stop flag is raised before the streams are stopped; recordingAlreadyStopped is
            // not set here but left to the RecordingStopped event.
            applyStopRecording = true;
            if (sourceStream != null)
            {
                try
                {
                    log.Info("sourceStream.DeviceNumber --> " + sourceStream.DeviceNumber);
                    // If StopRecording throws, the Dispose and null assignment below are skipped
                    // and the field keeps its instance until the next start disposes it.
                    sourceStream.StopRecording();
                    sourceStream.Dispose();
                    sourceStream = null;
                    log.Info("sourceStream --> Stoped");
                }
                catch (NAudio.MmException ex)
                {
                    log.Info("sourceStream.StopRecording : NAudio.MmException  --> " + ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    log.Info("sourceStream.StopRecording : System.InvalidOperationException  --> " + ex.Message);
                }
            }

            if (sourceStreamSecondary != null)
            {
                try
                {
                    log.Info("sourceStream.DeviceNumber --> " + sourceStreamSecondary.DeviceNumber);
                    sourceStreamSecondary.StopRecording();
                    sourceStreamSecondary.Dispose();
                    sourceStreamSecondary = null;
                    log.Info("sourceStreamSecondary --> Stoped");
                }
                catch (NAudio.MmException ex)
                {
                    log.Info("sourceStreamSecondary.StopRecording : NAudio.MmException  --> " + ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    log.Info("sourceStreamSecondary.StopRecording : System.InvalidOperationException  --> " + ex.Message);
                }
            }
        }

    }
}
