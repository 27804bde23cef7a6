/*
 * Pairs one user with one operation nature as an access permission record. Both ids are
 * change-notifying properties, and each setter raises OnPropertyChanged only when the stored id
 * actually changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class PermissaoDeAcessoANaturezaDeOperacaoBO : BasicBO
  {
    private int _idNatureza;

    public int IdNatureza
    {
      get { return this._idNatureza; }
      set
      {
        if (this._idNatureza == value)
          return;

        this._idNatureza = value;

        this.OnPropertyChanged(PropertyNames.IdNatureza);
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
