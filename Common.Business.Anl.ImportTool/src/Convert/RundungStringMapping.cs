/*
 * Pairs a RundungsArt with a name string; both are set in the constructor, but the public setters
 * let any holder change either one later.
 */
using System;
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool.Convert
{
  internal class RundungStringMapping
  {
    #region ctor
    public RundungStringMapping(RundungsArt rundungsArt, string name)
    {
      this.Rundung = rundungsArt;
      this.Name = name;
    }
    #endregion

    #region Properties
    public RundungsArt Rundung { get; set; }

    public string Name {get;set;}
    #endregion
  }
}
