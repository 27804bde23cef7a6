namespace Domain.Compras
{
  // Os dados do evento de aprovação de uma ordem de compra.
  public class OrdemDeCompraAprovada
  {
    public int IdOrdem { get; set; }
    public int IdAprovador { get; set; }
    public string NomeDoAprovador { get; set; }
  }
}
