/*
 * Stock group holding only an accounting account id, which raises a change notification only when
 * the id differs.
 */
using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class GrupoDeEstoqueBO : BasicBO
  {
    private int idContaContabil;
    public int IdContaContabil { get => idContaContabil; set { if (idContaContabil == value) return; idContaContabil = value; OnPropertyChanged(PropertyNames.IdContaContabil); } }
  }
}
