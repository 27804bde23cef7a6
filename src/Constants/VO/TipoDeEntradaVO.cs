using System.Linq;

namespace Constants.VO
{
  // Os tipos de entrada de uma nota fiscal de compra.
  public class TipoDeEntradaVO
  {
    public int Id { get; set; }
    public bool IsCompativelComOrdemDeCompra { get; set; }

    public static TipoDeEntradaVO NaoInformado { get; } = new TipoDeEntradaVO { Id = 0 };
    public static TipoDeEntradaVO Compra { get; } = new TipoDeEntradaVO { Id = 1, IsCompativelComOrdemDeCompra = true };
    public static TipoDeEntradaVO Bonificacao { get; } = new TipoDeEntradaVO { Id = 2 };
    public static TipoDeEntradaVO DespesasReembolsaveis { get; } = new TipoDeEntradaVO { Id = 3 };
    public static TipoDeEntradaVO DevolucaoDeVenda { get; } = new TipoDeEntradaVO { Id = 4 };
    public static TipoDeEntradaVO Remessa { get; } = new TipoDeEntradaVO { Id = 5 };
    public static TipoDeEntradaVO Transferencia { get; } = new TipoDeEntradaVO { Id = 6 };

    // A instância do tipo com o id dado; NaoInformado para um id desconhecido.
    public static TipoDeEntradaVO Tipo(int id) =>
      new[] { Compra, Bonificacao, DespesasReembolsaveis, DevolucaoDeVenda, Remessa, Transferencia }.FirstOrDefault(t => t.Id == id) ?? NaoInformado;
  }
}
