/*
 * Base for services, holding a protected repository reference that this class never assigns.
 */
using Domain.interfaces;

namespace Domain.service
{
  public class BasicService
  {
    protected IRepositorio repositorio;
  }
}
