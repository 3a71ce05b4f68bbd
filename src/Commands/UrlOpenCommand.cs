/*
 * Command that is always enabled and opens its parameter through the process starter's unelevated
 * path. A failure is logged, not thrown.
 */
using NLog;
using taldario.PDFCreator.Setup.Helper;
using System;

namespace taldario.PDFCreator.Setup.GUI.Commands
{
    public class UrlOpenCommand : IUrlOpenCommand
    {
        private readonly IProcessStarter _processStarter;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public UrlOpenCommand(IProcessStarter processStarter)
        {
            _processStarter = processStarter;
        }

        // Always executable, so the event is never raised.
#pragma warning disable CS0067
        public event EventHandler CanExecuteChanged;
#pragma warning restore CS0067

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            try
            {
                // A parameter that is not a string is passed on as null.
                _processStarter.StartUnelevated(parameter as string);
            }
            catch (Exception ex)
            {
                // Every exception is caught and logged with the parameter, so a failing open does
                // not end the setup.
                _logger.Warn(ex, "Could not open {0}", parameter);
            }
        }
    }
}
