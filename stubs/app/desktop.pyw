# Stand-in for the desktop app: prints its working directory and the files it was handed.
import os, sys
print(os.getcwd(), sys.argv[1:])
