/*
 * Pairs one user with one cost centre as an access permission record. Both ids are
 * change-notifying properties on BasicBO, and each setter raises OnPropertyChanged only when the
 * stored id actually changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class PermissaoDeAcessoACentroDeCustosBO : BasicBO
  {
    private int _idCentroDeCustos;
    public int IdCentroDeCustos
    {
      get { return this._idCentroDeCustos; }
      set
      {
        if (this._idCentroDeCustos == value)
          return;

        this._idCentroDeCustos = value;

        this.OnPropertyChanged(PropertyNames.IdCentroDeCustos);
      }
    }

    private int _idUsuario;
    public int IdUsuario
    {
      get { return this._idUsuario; }
      set
      {
        if (this._idUsuario == value)
          return;

        this._idUsuario = value;

        this.OnPropertyChanged(PropertyNames.IdUsuario);
      }
    }

  }
}
