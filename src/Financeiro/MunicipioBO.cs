/*
 * Holds a municipality's name, its state as an object reference and its IBGE code as a string.
 * Each setter raises a change notice only when the value differs.
 */
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class MunicipioBO : BasicBO
  {
    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }

    private UnidadeDaFederacaoBO estado;
    public UnidadeDaFederacaoBO Estado { get => estado; set { if (estado == value) return; estado = value; OnPropertyChanged(PropertyNames.Estado); } }

    private string codigoIBGE;
    public string CodigoIBGE { get => codigoIBGE; set { if (codigoIBGE == value) return; codigoIBGE = value; OnPropertyChanged(PropertyNames.CodigoIBGE); } }
  }
}
