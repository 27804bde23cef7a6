/*
 * Holds a state registration's number and a flag for automatic numbering. Each setter raises a
 * change notice only when the value differs.
 */
using Infra.repositorios.repUtils;

namespace Domain.Vendas
{
  public class InscricaoEstadualBO : BasicBO
  {
    private bool isNumeracaoAutomatica;
    public bool IsNumeracaoAutomatica { get => isNumeracaoAutomatica; set { if (isNumeracaoAutomatica == value) return; isNumeracaoAutomatica = value; OnPropertyChanged(PropertyNames.IsNumeracaoAutomatica); } }

    private string numero;
    public string Numero { get => numero; set { if (numero == value) return; numero = value; OnPropertyChanged(PropertyNames.Numero); } }
  }
}
