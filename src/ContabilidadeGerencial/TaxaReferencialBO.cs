/*
 * Holds a name and an active flag as change-notifying properties; Nome compares ordinally, so a
 * change in letter case alone raises OnPropertyChanged, while equal values leave the event silent.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class TaxaReferencialBO : BasicBO
  {
    private string _nome;
    public string Nome
    {
      get => this._nome;
      set
      {
        if (string.Equals(this._nome, value, StringComparison.Ordinal))
          return;

        this._nome = value;

        this.OnPropertyChanged(PropertyNames.Nome);
      }
    }

    private bool _isAtiva;
    public bool IsAtiva
    {
      get => this._isAtiva;
      set
      {
        if (this._isAtiva == value)
          return;

        this._isAtiva = value;

        this.OnPropertyChanged(PropertyNames.IsAtiva);
      }
    }
  }
}
