/*
 * Describes a unit of measure by its Abreviatura, an optional base-unit id, a Multiplo and an
 * optional kilogram factor, and only stores them, so any conversion is done by the code that reads
 * them.
 */
using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class UnidadeDeMedidaBO : BasicBO
  {
    private string abreviatura;
    public string Abreviatura { get => abreviatura; set { if (abreviatura == value) return; abreviatura = value; OnPropertyChanged(PropertyNames.Abreviatura); } }

    private int? idUnidadeBasica;
    public int? IdUnidadeBasica { get => idUnidadeBasica; set { if (idUnidadeBasica == value) return; idUnidadeBasica = value; OnPropertyChanged(PropertyNames.IdUnidadeBasica); } }

    private decimal multiplo;
    public decimal Multiplo { get => multiplo; set { if (multiplo == value) return; multiplo = value; OnPropertyChanged(PropertyNames.Multiplo); } }

    /// <summary>
    /// Null, not 0, marks a missing kilogram factor.
    /// </summary>
    private decimal? fatorDeConversaoParaKg;
    public decimal? FatorDeConversaoParaKg { get => fatorDeConversaoParaKg; set { if (fatorDeConversaoParaKg == value) return; fatorDeConversaoParaKg = value; OnPropertyChanged(PropertyNames.FatorDeConversaoParaKg); } }
  }
}
