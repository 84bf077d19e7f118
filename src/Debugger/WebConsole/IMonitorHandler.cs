/*
 * Read-only contract for one monitored reading: its name, tags, textual value and unit.
 */
namespace Debugger.WebConsole
{
  public interface IMonitorHandler
  {
    string Name { get; }

    string[] Tags { get; }

    string Value { get; }

    string Unit { get; }
  }
}
