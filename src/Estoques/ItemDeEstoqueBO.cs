using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class ItemDeEstoqueBO : BasicBO
  {
    private DadosDeCombustivel infoCombustivel;
    public DadosDeCombustivel InfoCombustivel { get => infoCombustivel; set { if (infoCombustivel == value) return; infoCombustivel = value; OnPropertyChanged(PropertyNames.InfoCombustivel); } }

    // Os dados do item que é combustível; null nos demais.
    public class DadosDeCombustivel
    {
      public int? CodigoNuntec { get; set; }
    }
  }
}
