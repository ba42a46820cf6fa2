/*
 * One part file of a survey; MoveTempFile moves a finished temporary file into its place.
 */
namespace ralrofen.services
{
  using System;

  public interface ISurveyPersistentPart : IDisposable
  {
    string Filename { get; }
    string CurrentAppSpecificFullPath { get; }
    string AbsolutePath { get; }
    void MoveTempFile(string path);
  }
}
