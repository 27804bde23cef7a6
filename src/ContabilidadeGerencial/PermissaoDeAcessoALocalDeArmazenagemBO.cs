/*
 * Pairs one user with one storage location as an access permission record. Both ids are
 * change-notifying properties on BasicBO, and each setter raises OnPropertyChanged only when the
 * stored id actually changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class PermissaoDeAcessoALocalDeArmazenagemBO : BasicBO
  {
    private int _idLocalDeArmazenagem;

    public int IdLocalDeArmazenagem
    {
      get { return this._idLocalDeArmazenagem; }
      set
      {
        if (this._idLocalDeArmazenagem == value)
          return;

        this._idLocalDeArmazenagem = value;

        this.OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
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
