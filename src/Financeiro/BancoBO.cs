/*
 * Holds a bank's Codigo and Nome; Codigo is the string AutorizacaoDePagamentoBO compares with
 * supplier accounts and bar-code prefixes.
 */
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class BancoBO : BasicBO
  {
    private string codigo;
    public string Codigo { get => codigo; set { if (codigo == value) return; codigo = value; OnPropertyChanged(PropertyNames.Codigo); } }

    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }
  }
}
