/*
 * Contract for building a default UserInput and applying restrictions to an existing one.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI
{
    public interface IUserInputHelper
    {
        void ApplyRestrictions(UserInput userInput);

        UserInput GenerateDefaultUserInput();
    }
}
