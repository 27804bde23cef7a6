/*
 * Pairs one user with one business unit as an access permission record. Both ids are
 * change-notifying properties on BasicBO, and each setter raises OnPropertyChanged only when the
 * stored id actually changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class PermissaoDeAcessoAUnidadeDeNegocioBO : BasicBO
  {
    private int _idUnidadeDeNegocio;
    public int IdUnidadeDeNegocio
    {
      get { return this._idUnidadeDeNegocio; }
      set
      {
        if (this._idUnidadeDeNegocio == value)
          return;

        this._idUnidadeDeNegocio = value;

        this.OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio);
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
