// Stand-in for the maker's back-door service (HiStudioGames.Backdoor): commands are logged, nothing else.
using UnityEngine;

namespace HiStudioGames.Backdoor
{
    public class BackdoorCommand
    {
        public string Command;
        public string InputValue;
    }

    public static class BackdoorService
    {
        public static void Call(BackdoorCommand command) => Debug.Log("Backdoor: " + command.Command + " " + command.InputValue);
    }

    public static class Backdoor
    {
        public static void HandleCommand(string command) => Debug.Log("Backdoor: handle " + command);
    }
}
