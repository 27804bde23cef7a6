/*
 * Holds a currency's name, raising a change notice only when it changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class MoedaBO : BasicBO
  {
    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }
  }
}
