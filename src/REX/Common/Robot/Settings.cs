/*
 * Lists the robot versions this code accepts as supported, currently one.
 */
namespace REX.Common.Robot
{
  public class Settings
  {
    public string[] SupportedRobotVersions = new string[]
    {
      "23.0.0",
    };
  }
}
